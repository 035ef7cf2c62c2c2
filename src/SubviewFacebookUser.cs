/*
 * Shows one user's score as text and their picture as an image, on assigned components.
 */
using UnityEngine;

public class SubviewFacebookUser : MonoBehaviour {

	public UILabel m_ScoreLabelRef;
	public UIImageView m_UserImageView;

	public void updateInformation (Texture2D image, long score)
	{
		m_ScoreLabelRef.setText(score.ToString());
		m_UserImageView.setTexture(image);
	}
}
