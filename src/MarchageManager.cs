/*
 * Switches the scene between first-person walking and the top-down tactic view. Awake finds both
 * players by GameObject name and publishes Instance; Start links the GUI, initialises the tactic
 * player and requests the default interstitial. Update waits for MarchageGUI to report
 * initialized, then enters FPS mode once. Each mode method sets the GUI, turns one player off and
 * the other on, and records actualMode for SwitchMode.
 */
using UnityEngine;

public class MarchageManager : MonoBehaviour
{
	public static MarchageManager Instance;
	
	private MarchageGUI MainGUI;
	private NavMeshAgent_Player FPSPlayer;
	private Tactic_Player TacticPlayer;
	
	private Mode actualMode;
	private bool initialised;
	
	
	
	void Awake ()
	{
		Instance = this;
		FPSPlayer = GameObject.Find("PersoMarchage").GetComponent<NavMeshAgent_Player>();
		TacticPlayer = GameObject.Find("TacticPlayer").GetComponent<Tactic_Player>();
	}
	
	void Start ()
	{
		MainGUI = MarchageGUI.Instance;
		TacticPlayer.Init();
		
		ChartboostMain.GetInstance().ShowDefaultInterstitial();
	}
	
	void Update()
	{
		if(! initialised && MainGUI.IsInitialized())
		{
			ActiveFPSMode();
			initialised = true;
		}
	}
	
	// Use for change the mode
	// Used in GUI
	public void ActiveFPSMode()
	{
		MainGUI.ActiveFPSGUI();
		TacticPlayer.DesactiveTacticMode();
		FPSPlayer.ActiveFPSMode();
		
		actualMode = Mode.FPS;
	}
	public void ActiveTacticMode()
	{
		MainGUI.ActiveTacticGUI();
		FPSPlayer.DesactiveFPSMode();
		TacticPlayer.ActiveTacticMode();
		
		actualMode = Mode.Tactic;
	}
	
	public void SwitchMode()
	{
		
		// Anything other than FPS, including the default before any call, switches to FPS.
		if(actualMode == Mode.FPS) 	ActiveTacticMode();
		else						ActiveFPSMode();
	}
	
	
	// GET for Scripts
	public NavMeshAgent_Player GetFPSPlayer() { return FPSPlayer; }
	public Tactic_Player GetTacticPlayer() { return TacticPlayer; }
	
	//Types
	public enum Mode { FPS, Tactic };
}
