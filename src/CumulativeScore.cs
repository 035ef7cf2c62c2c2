/// <summary>
/// Keeps running totals across play sessions, using the inherited distance, coins and score fields
/// as totals, plus a session count and the best distance, coins and score seen in any single run.
/// Each finished SessionScore is folded in through addSessionToCumulativeScore.
/// </summary>
public class CumulativeScore:SessionScore
{

	private int m_sessionCount;
	private int m_maxCoinsInSingleRun;
	private float m_maxScoreInSingleRun;
	private float m_maxDistanceCoveredInSingleRun;


	public CumulativeScore():base()
	{
		sessionCount=0;
		// Starting below zero lets a first run covering no distance still replace it, since -100 <
		// 0.
		maxDistanceCoveredInSingleRun=-100.0f;
	}
	public CumulativeScore(float dist, int coins, float score,int countOfSessions,float maxDistInSingleRun, int mCoinsInSingleRun, 
	                       float mScoreInSingleRun):base(dist,coins,score)
		{
				sessionCount=countOfSessions;
				maxDistanceCoveredInSingleRun=maxDistInSingleRun;
				maxCoinsInSingleRun=mCoinsInSingleRun;
				maxScoreInSingleRun=mScoreInSingleRun;
		}
		/* Property declartions*/
		public int sessionCount
		{
			get{ return m_sessionCount;}
			set{ m_sessionCount=value;}
		}
		public int maxCoinsInSingleRun
		{
			get{ return m_maxCoinsInSingleRun;}
			set{ m_maxCoinsInSingleRun=value;}
		}
		public float maxScoreInSingleRun
		{
			get{ return m_maxScoreInSingleRun;}
			set{ m_maxScoreInSingleRun=value;}
		}
		public float maxDistanceCoveredInSingleRun
		{
			get{ return m_maxDistanceCoveredInSingleRun;}
			set{ m_maxDistanceCoveredInSingleRun=value;}
		}

		/* Methods*/

		public void addSessionToCumulativeScore(SessionScore lastSession)
		{
			sessionCount=sessionCount+1;
			// Each max uses strict less-than, so a tie keeps the stored value: stored 40 and run
			// 55 gives 55, while run 30 keeps 40.
			maxDistanceCoveredInSingleRun=(maxDistanceCoveredInSingleRun<lastSession.distanceCovered)?lastSession.distanceCovered:maxDistanceCoveredInSingleRun;
			// Only distance and coins are summed into the inherited totals; this method leaves the
			// inherited score unchanged.
			distanceCovered=distanceCovered+lastSession.distanceCovered;
			coinsCollected=coinsCollected+lastSession.coinsCollected;
			maxScoreInSingleRun=(maxScoreInSingleRun<lastSession.score)?lastSession.score:maxScoreInSingleRun;
			maxCoinsInSingleRun=(maxCoinsInSingleRun<lastSession.coinsCollected)?lastSession.coinsCollected:maxCoinsInSingleRun;
		}
}
