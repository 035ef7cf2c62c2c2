using UnityEngine;
using System;
using System.Reflection;

///<summary>
/// Extension methods for C# Reflection.
///</summary>
public static class ReflectionX
{
	/// <summary>
	/// C#'s GetCustomAttributes method requires casting. This method skips that bloat.
	/// </summary>
	/// <returns>
	/// The custom attributes (of the designated type) of a specified ICustomAttributeProvider 
	/// (Type, Assembly, PropertyInfo, FieldInfo, MethodInfo, etc.)
	/// </returns>
	/// <param name='provider'>
	/// The ICustomAttributeProvider (Type, Assembly, PropertyInfo, FieldInfo, MethodInfo, etc.)
	/// </param>
	/// <param name='inherit'>
	/// Whether or not to inherit the custom attribute. The default is false.
	/// </param>
	/// <typeparam name='T'>
	/// The custom attribute type.
	/// </typeparam>
	public static T[] GetCustomAttributes<T>(this ICustomAttributeProvider provider, bool inherit = false)
		where T : System.Attribute
	{
		if (provider == null)
			throw new ArgumentNullException("provider");
		
		T[] attributes = provider.GetCustomAttributes(typeof(T), inherit) as T[];
		
		// GetCustomAttributes returns an Array of type T in Unity even when there are no attributes. If the array is null, return an Array of T with a length of zero.
		if (attributes == null)
			return new T[0];
		
		return attributes;
	}
	
	// Probably shouldn't be accessing non-public members with reflection but it's easier coding so far
	//To mitigate the risk always check the class version.
	public static T GetFieldValue<T>(object provider, string fieldName)
	{
		if (provider == null)
			throw new ArgumentNullException("provider");
		
		// Without binding flags only public members are found. A missing name makes GetField
		// return null, and GetValue then throws NullReferenceException. The cast needs the exact
		// stored type: an int field cannot be read as float.
		return (T) provider.GetType().GetField(fieldName).GetValue(provider);
	}
	
	public static T GetFieldValue<T>(object provider, string fieldName, BindingFlags bindingAttr)
	{
		if (provider == null)
			throw new ArgumentNullException("provider");
		
		// The flags replace the default set; use NonPublic | Instance to reach private instance
		// fields.
		return (T) provider.GetType().GetField(fieldName, bindingAttr).GetValue(provider);
	}
	
	public static T GetPropertyValue<T>(object provider, string propertyName, object[] index = null)
	{
		if (provider == null)
			throw new ArgumentNullException("provider");
		
		// index is only for indexer properties; leave it null for plain properties.
		return (T) provider.GetType().GetProperty(propertyName).GetValue(provider, index);
	}
	
	public static T GetPropertyValue<T>(object provider, string propertyName, BindingFlags bindingAttr, object[] index = null)
	{
		if (provider == null)
			throw new ArgumentNullException("provider");
		
		return (T) provider.GetType().GetProperty(propertyName, bindingAttr).GetValue(provider, index);
	}
}
