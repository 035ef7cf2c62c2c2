/*
 * Fills one objective row with its star count, its title and how much of its numeric target
 * remains. A check mark shows only when the objective's state is Finished. Rows flagged as a
 * special case set only the stars and the title, and then stop.
 */
using UnityEngine;
using System;

public class SubviewObjectiveScrollview : UIScrollViewSubView {

	public UIStars		m_starsComponents;
	public UILabel 		m_titleLabelRef;
	public UIImageView 	m_rightMarkRef;

	public UILabel 		m_remainingTragetLabelRef;


	public override void decodeProperties () {
		m_starsComponents.SetStars((int)property["stars"]);

		object inProgressTargetObj = property["inProgressTargetData"];
		// These direct casts need boxed ints, so a long or float stored here would throw.
		int numericTarget = (int)property["numericTarget"];

		//special case
		object specialCaseObj = null;
		// A missing "isSpecialCase" key or a false value falls through to the normal display.
		if ( property.TryGetValue("isSpecialCase", out specialCaseObj) && Convert.ToBoolean(specialCaseObj) )
		{
			m_titleLabelRef.setText((string)property["title"]);
			return;
		}

		int targetCanShow = 0;
		// Progress may be stored as an int or a float; a float is rounded first, so target 10 and
		// progress 3.6 give 4 done and 6 to go.
		if (inProgressTargetObj.GetType() == typeof(int))
		{
			targetCanShow = numericTarget - (int)inProgressTargetObj;
		}
		else
		{
			targetCanShow = numericTarget - Mathf.RoundToInt((float)inProgressTargetObj);
		}

		string title = string.Format("{0}", (string)property["title"], targetCanShow);
		
		m_titleLabelRef.setText(title);

		string remainingStr = string.Format("{0} to go", targetCanShow);
		m_remainingTragetLabelRef.setText(remainingStr);

		ObjectivesState state = (ObjectivesState)(int)property["curState"];

		EnableRightMark(ObjectivesState.Finished == state);
	}

	public void EnableRightMark(bool enable)
	{
		m_rightMarkRef.gameObject.SetActive( enable );
		// The mark's layer is set to "UI" 0.2 seconds after it is shown, through
		// ChangeRightMarkLayer.
		if ( enable ) Invoke ("ChangeRightMarkLayer", 0.2f);
	}

	void ChangeRightMarkLayer()
	{
		m_rightMarkRef.gameObject.layer = LayerMask.NameToLayer("UI");
	}
}
