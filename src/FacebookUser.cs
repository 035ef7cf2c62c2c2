/// <summary>
/// Holds one player's profile fields and score; the three-argument constructor sets only id, name
/// and score and leaves the other strings null, while the defaulted constructor fills every field,
/// with empty strings, zero timezone and gender true when omitted.
/// </summary>
public class FacebookUser
{
	public string            m_id;
	public string            m_name;
	public string            m_mailID;
	public string            m_firstName;
	public string            m_lastName;
	public string            m_locale;
	public float             m_timezone;
	public long              m_score;
	public bool              m_gender;

	public FacebookUser(string id, string name, long score)
	{
		m_id = id;
		m_name = name;
		m_score = score;
	}

	public FacebookUser(string id = "", string name = "", string mailid = "",
	                    string fname = "", string lname = "", string locale = "",
	                    float timezone = 0.0f, bool gender = true, long score = 0)
	{
		m_id = id;
		m_name = name;
		m_mailID = mailid;
		m_firstName = fname;
		m_lastName = lname;
		m_locale = locale;
		m_timezone = timezone;
		m_score = score;
		m_gender = gender;
	}
}
