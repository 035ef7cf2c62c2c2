using UnityEngine;
using System.Collections.Generic;

public static class TransformHelpers
{
	private const char defaultNamespaceDelimeter = ':';
	/// <summary>
	/// Creates a nameless duplicate hierarchy of another Transform (for instance, internal-use only animation and rig transforms for optimization).
	/// </summary>
	/// <returns>
	/// The root of the duplicate hierarchy.
	/// </returns>
	/// <param name='root'>
	/// The root of the Transform hierarchy to clone.
	/// </param>
	/// <param name='suffix'>
	/// A suffix to append to the name of the duplicate hierarchy Transforms. Default excludes a suffix entirely to optimize search time.
	/// </param>
	public static List<Transform> CreateDuplicateHierarchy(Transform root, string suffix = " (Duplicate)")
	{
		// Includes root itself. Inactive objects are left out because includeInactive defaults to
		// false here.
		List<Transform> sourceHierarchy = new List<Transform>(root.GetComponentsInChildren<Transform>());
		
		List<Transform> duplicateHierarchy = new List<Transform>();
		// There are two passes because every duplicate must exist before any of them can be
		// parented to another.
		for (int i = 0; i < sourceHierarchy.Count; ++i)
			duplicateHierarchy.Add(new GameObject(string.Format("{0}{1}", sourceHierarchy[i].name, suffix)).transform);
		
		for (int i = 0; i < sourceHierarchy.Count; ++i)
		{
			if (sourceHierarchy[i].parent != null)
			{
				// This is a linear search, so the whole copy is quadratic in hierarchy size. The
				// root's parent is not in the list, so the duplicate root goes under the same
				// parent as the source root.
				int parentIndex = sourceHierarchy.IndexOf(sourceHierarchy[i].parent);
				if (parentIndex < 0)
					duplicateHierarchy[i].parent = sourceHierarchy[i].parent;
				else
					duplicateHierarchy[i].parent = duplicateHierarchy[parentIndex];
			}
			
			// Local values are copied after parenting, because assigning parent keeps world
			// position. Only name, transform values and layer are copied; no other components.
			duplicateHierarchy[i].localPosition = sourceHierarchy[i].localPosition;
			duplicateHierarchy[i].localRotation = sourceHierarchy[i].localRotation;
			duplicateHierarchy[i].localScale = sourceHierarchy[i].localScale;
			duplicateHierarchy[i].gameObject.layer = sourceHierarchy[i].gameObject.layer;
		}
		
		return duplicateHierarchy;
	}
	
	public enum SearchNamespacesMode { Ignore, Respect }
	/// <summary>
	/// Search for a Transform in the given hierarchy.
	/// </summary>
	/// <returns>
	/// The Transform if found, otherwise null.
	/// </returns>
	/// <param name='transformName'>
	/// Name of the Transform to find.
	/// </param>
	/// <param name='root'>
	/// The root of the hierarchy to be searched (uses GetComponentsInChildren).
	/// </param>
	/// <param name='searchMode'>
	/// Whether searching should ignore or respect namespaces. (IE searching for ":anim" could return ":anim" without the search mode set to Ignore.)
	/// </param>
	/// <param name='namespaceDelimeter'>
	/// If the namespace mode is set to Respect, an optional delimeter can be set to whatever is being used to delimit your namespaces. 
	/// The default is ':'.
	/// </param>
	public static Transform GetTransformInHierarchy(string transformName, Transform root, SearchNamespacesMode searchMode = SearchNamespacesMode.Respect, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// This overload includes inactive objects, unlike CreateDuplicateHierarchy.
		return GetTransformInHierarchy(transformName, 
		                               root.GetComponentsInChildren<Transform>(true), 
		                               searchMode,
		                               namespaceDelimeter);
	}
	/// <summary>
	/// Search for a Transform in the given hierarchy (useful for optimized caching).
	/// </summary>
	/// <returns>
	/// The Transform if found, otherwise null.
	/// </returns>
	/// <param name='transformName'>
	/// Name of the Transform to find.
	/// </param>
	/// <param name='hierarchy'>
	/// The hierarchy to be searched.
	/// </param>
	/// <param name='searchMode'>
	/// Whether searching should ignore or respect namespaces. (IE searching for ":anim" could return ":anim" without the search mode set to Ignore.)
	/// </param>
	/// <param name='namespaceDelimeter'>
	/// If the namespace mode is set to Respect, an optional delimeter can be set to whatever is being used to delimit your namespaces. 
	/// The default is ':'.
	/// </param>
	public static Transform GetTransformInHierarchy(string transformName, Transform[] hierarchy, SearchNamespacesMode searchMode = SearchNamespacesMode.Respect, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		foreach (Transform t in hierarchy)
		{
			// The first match in array order wins. In Ignore mode the text after the last
			// delimiter is compared, so "rig:arm:hand" matches "hand". An exact full-name match
			// works in either mode.
			if (t.name == transformName)
				return t;
			else if (searchMode == SearchNamespacesMode.Ignore && t.name.IndexOf(namespaceDelimeter) >= 0 && t.name.Substring(t.name.LastIndexOf(namespaceDelimeter) + 1) == transformName)
				return t;
		}
		
		return null;
	}
	/// <summary>
	/// Removes a namespace (as designated by ':' or a given delimeter) from a Transform. Useful when exporting models from 3ds Max where namespaces are required, but not desired in
	/// the Unity hierarchy.
	/// </summary>
	public static void ClearNamespace(Transform transform, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// Cuts at the first delimiter, so "a:b:c" becomes "b:c". With no delimiter IndexOf gives
		// -1 and the name is left unchanged.
		transform.name = transform.name.Substring(transform.name.IndexOf(namespaceDelimeter) + 1);
	}
	/// <summary>
	/// Removes namespaces (as designated by ':' or a given delimeter) from an array of components and their children. Useful when exporting models from 3ds Max where namespaces are required, but not desired in
	/// the Unity hierarchy.
	/// </summary>
	public static void ClearNamespace(Component[] hierarchy, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		// The foreach casts each element to Transform, so the array must hold Transforms.
		foreach (Transform t in hierarchy)
			ClearNamespace(t, namespaceDelimeter);
	}
	/// <summary>
	/// Sets the namespace of a Transform (as designated by ':' or a given delimeter). Clears the Transform's previous namespace (if any). Useful when exporting models from 3ds Max where 
	/// namespaces are required, but not desired in the Unity hierarchy.
	/// </summary>
	public static void SetNamespace(Transform transform, string namespaceString, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		ClearNamespace(transform, namespaceDelimeter);
		// "old:bone" with namespace "rig" becomes "rig:bone". Only the first existing prefix is
		// removed beforehand.
		transform.name = string.Format("{0}{1}{2}", namespaceString, namespaceDelimeter, transform.name);
	}
	/// <summary>
	/// Sets the namespace of a hierarchy of components and their children (as designated by ':' or a given delimeter). Clears the Transform's previous namespaces (if any). Useful when exporting models from 3ds Max where 
	/// namespaces are required, but not desired in the Unity hierarchy.
	/// </summary>
	public static void SetNamespace(Component[] hierarchy, string namespaceString, char namespaceDelimeter = defaultNamespaceDelimeter)
	{
		foreach (Transform t in hierarchy)
			SetNamespace(t, namespaceString, namespaceDelimeter);
	}
}
