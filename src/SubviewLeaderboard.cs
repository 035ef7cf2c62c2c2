/*
 * Renders one leaderboard row from its property dictionary. It shows rank, name and score, or
 * dashes in all three when rank is -1. All three labels use one color for the logged-in player's
 * row and another for everyone else.
 */
using System;
using UnityEngine;

public class SubviewLeaderboard : UIScrollViewSubView {
    public UILabel m_rankLabel;
    public UILabel m_nameLabel;
    public UILabel m_scoreLabel;

    public Color m_colorForLoggedInUser;
    public Color m_colorForOthers;

    public override void decodeProperties()
    {
        // When property is null, the labels keep whatever they showed before.
        if (property != null)
        {
            // Convert.ToInt32 accepts a boxed int, a long or a numeric string, so the rank need
            // not be stored as an exact int.
            int rank = Convert.ToInt32(property["rank"]);
            
            if (rank != -1)
            {
                string playerName = property["name"] as string;
                // Names longer than 16 characters keep only their first 16.
                if (playerName.Length > 16) playerName = playerName.Substring(0, 16);
                // A name flagged by ServerInterface.ContainsUnicodeCharacter is replaced with
                // "player".
                if (ServerInterface.ContainsUnicodeCharacter (playerName.ToCharArray ())) playerName = "player";
                
                m_rankLabel.setText(property["rank"].ToString());
                m_nameLabel.setText(playerName);
                m_scoreLabel.setText(property["score"].ToString());
            }
            else {
                m_rankLabel.setText("-");
                m_nameLabel.setText("-");
                m_scoreLabel.setText("-");
            }

            
            // "isMine" must be present and hold a boxed bool, or the cast throws.
            bool mine = (bool)property["isMine"];
            if (mine)
            {
                m_rankLabel.setFontColor(m_colorForLoggedInUser);
                m_nameLabel.setFontColor(m_colorForLoggedInUser);
                m_scoreLabel.setFontColor(m_colorForLoggedInUser);
            }
            else{
                m_rankLabel.setFontColor(m_colorForOthers);
                m_nameLabel.setFontColor(m_colorForOthers);
                m_scoreLabel.setFontColor(m_colorForOthers);
            }
        }
    }
}
