/// <summary>
/// The totals of one run: distance covered, coins collected and score.
/// </summary>
public class SessionScore
{
	private float m_distanceCovered;
	private int m_coinsCollected;
	private float m_score;

	public SessionScore()
	{
		distanceCovered=0.0f;
		coinsCollected=0;
		score=0.0f;
	}
	public SessionScore(float dist, int coins, float score)
	{
		distanceCovered=dist;
		coinsCollected=coins;
		this.score=score;
	}
	/* Property declartions*/
	public float distanceCovered
	{
		get{ return m_distanceCovered;}
		set{ m_distanceCovered=value;}
	}
	public int coinsCollected
	{
		get{ return m_coinsCollected;}
		set{ m_coinsCollected=value;}
	}
	public float score
	{
		get{ return m_score;}
		set{ m_score=value;}
	}
}
