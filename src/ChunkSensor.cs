/*
 * Tracks which road chunk the bike is in from tagged trigger volumes, raises the static enter and
 * exit events, and streams chunks in and out. An exit trigger sets a flag that LateUpdate consumes
 * to load one chunk ahead and, 0.25 s later, remove an older chunk. Tunnel triggers only toggle
 * the bike controller's tunnel flag. Init activates chunk 0 without a null check, so the chunk
 * manager must already hold it.
 */
using UnityEngine;

public class ChunkSensor : MonoBehaviour
{
	public static event ChunkEnterHandler OnChunkEnter;
	public static event ChunkExitHandler OnChunkExit;

	#region Internal Fields

	/// <summary>
	/// Chunk whose exit trigger fired last; it is compared on each exit, so hitting the same exit
	/// trigger again loads nothing.
	/// </summary>
	private CChunk m_lastChunk=null;
	public CChunk m_currentChunk = null;

	private BikeController m_bikeController;
	public HelicopterAttack m_helicopterAttack;

	/// <summary>
	/// Set by OnTriggerEnter and cleared in LateUpdate, so loading runs at most once per frame,
	/// after the trigger callbacks.
	/// </summary>
	private bool addaChunk;
	private CChunk m_chunkToRemove;

	#endregion
	#region Dlegates

	public delegate void ChunkEnterHandler();
	public delegate void ChunkExitHandler();

	#endregion

	#region Methods

	private void Awake()
	{
		m_bikeController = gameObject.GetComponent<BikeController>();
		GameObject heliAttack = GameObject.Find("HelicopterAttack");

		if (heliAttack) 
		{
			m_helicopterAttack = heliAttack.GetComponent<HelicopterAttack>();		
		}

	}

	private void Start()
	{
		Init();
	}

	public void Init()
	{
		m_currentChunk = CChunkManager.Instance.GetChunkAtIndex(0);
		m_currentChunk.ActivateChunkElements();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("ChunkExitTrigger"))
		{
			// The chunk is read from the root of the trigger's hierarchy, so trigger colliders
			// must sit under an object carrying CChunk.
			CChunk newLastChunk = other.gameObject.transform.root.GetComponent<CChunk>();

			if (m_lastChunk != newLastChunk)
			{
				addaChunk = true;
				m_lastChunk = newLastChunk;
				ChunkExit();

			}
		}
		else if (other.gameObject.CompareTag("ChunkEnterTrigger"))
		{
			CChunk newCurrentChunk = other.gameObject.transform.root.GetComponent<CChunk>();

			if (m_currentChunk != newCurrentChunk)
			{
				// Worked: running index 1 gives (1+1)%2 == 0 and activates the next chunk's
				// elements; index 2 gives 3%2 == 1 and skips this.
				if ((newCurrentChunk.chunkRunningIndex+1) % 2 == 0 && newCurrentChunk.nextChunk)
				{
					newCurrentChunk.nextChunk.ActivateChunkElements();
				}
				m_currentChunk = newCurrentChunk;
				ChunkEntered();
				if (m_helicopterAttack != null)
				{
					m_helicopterAttack.TriggerHeli();

				}

			}
		}
		else if (other.gameObject.tag == "TunnelEnterTrigger")
		{
			m_bikeController.m_isInTunnel = true;
		}
		else if (other.gameObject.tag == "TunnelExitTrigger")
		{
			m_bikeController.m_isInTunnel = false;
		}
	}

	void LateUpdate()
	{
		if (addaChunk)
		{
			CChunkManager.Instance.LoadChunks(1, true); 
			// The exited chunk stays loaded; only the chunk before it is queued for removal.
			if (m_lastChunk && m_lastChunk.prevChunk)
			{
				m_chunkToRemove = m_lastChunk.prevChunk;
				Invoke("RemoveChunk",0.25f);
			}
			addaChunk = false;
		}
	}

	private void RemoveChunk()
	{
		CChunkManager.Instance.RemoveChunk(m_chunkToRemove, true);
	}

	private void ChunkExit()
	{
		if (OnChunkExit != null)
		{
			OnChunkExit();
		}
	}

	private void ChunkEntered()
	{
		if (OnChunkEnter != null)
		{
			OnChunkEnter();
		}
	}

	#endregion
}
