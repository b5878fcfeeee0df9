/*
 * Switches the recording panel between recording and stopped by toggling the Recording,
 * RecordStart and RecordReplay children of EveryplayPanel. isReplay records whether a replay is
 * available. Instance is whichever object last ran Awake, so it is null before that.
 */
using UnityEngine;

public class EveryplayManager : MonoBehaviour
{
	static EveryplayManager instance = null;
	public static EveryplayManager Instance
	{
		get { return instance; }
	}

	public bool isReplay = false;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void StartRecord()
	{
		GameObject.Find("EveryplayPanel").transform.Find("Recording").gameObject.SetActive(true);
		GameObject.Find("EveryplayPanel").transform.Find("RecordStart").gameObject.SetActive(false);
		GameObject.Find("EveryplayPanel").transform.Find("RecordReplay").gameObject.SetActive(false);
		isReplay = false;
	}
	public void StopRecord()
	{
		GameObject.Find("EveryplayPanel").transform.Find("RecordReplay").gameObject.SetActive(true);
		GameObject.Find("EveryplayPanel").transform.Find("Recording").gameObject.SetActive(false);
		GameObject.Find("EveryplayPanel").transform.Find("RecordStart").gameObject.SetActive(true);
		isReplay = true;
	}
	public void ReplayRecord()
	{
	}
}
