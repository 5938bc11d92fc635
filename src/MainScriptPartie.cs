/*
 * Runs one match in a Unity scene: it places the player and, depending on the game mode, enemy
 * bots, a flag, a QG objective or the tutorial steps, then drives the countdown, the per-frame
 * mode checks, the pause menu and the end-of-match screen. Start loads the mode data, prefabs and
 * HUD styles, then calls InitialisationManche; the restart and Rejouer buttons call it again to
 * reset counters and respawn everything. Update runs the mode's win and loss checks only while
 * partieLancee is set, and OnGUI draws the HUD and also sets partieLancee once the countdown
 * reaches zero. PersoTouche and GetFlag are the public entry points for hits and flag captures.
 * Every match ends through the VictoireTeam coroutine, which settles the winner, awards reputation
 * and money, records statistics and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class MainScriptPartie : MonoBehaviour
{
	/// <summary>
	/// Set when the share button is pressed, which hides the button; InitialisationManche does not
	/// reset it, so it stays hidden for the rest of this component's life.
	/// </summary>
	private bool alreadyPostOnFB;

	/// <summary>
	/// The enum names double as tags: SpawnBot tags bots with team.ToString(), so these names must
	/// match the "Team1" and "Team2" strings compared in SupprimerBot and PersoTouche.
	/// </summary>
	public enum Teams
	{
		Team1,
		Team2,
	}

	/// <summary>
	/// Rounds started so far; incremented at the end of each InitialisationManche, and a nonzero
	/// value makes the next call destroy the previous round's characters first.
	/// </summary>
	public int numeroManche;
	public MainPlayerTactil joueur;
	public LecteurSon _SoundPlayer;

	/// <summary>
	/// Team 1 holds the player plus any Team1 bots; in TimeAttack PersoTouche compares hit counts
	/// with these list sizes, so adding or removing entries moves the win threshold.
	/// </summary>
	public List<GameObject> joueursTeam1 = new List<GameObject>();
	public List<GameObject> joueursTeam2 = new List<GameObject>();
	/// <summary>
	/// Countdown length in seconds, compared in GestionGUIHorsJeu with the Time.fixedTime elapsed
	/// since DateStartCR.
	/// </summary>
	public int DureeCR = 3;
	/// <summary>
	/// SurvivalShoot only: true while waiting between waves, when CheckSurvival spawns nothing.
	/// </summary>
	public bool Attente = true;

	/// <summary>
	/// SurvivalShoot wave counter; InitialisationManche sets it to 0 and CheckSurvival adds one
	/// each time a wait ends, so it counts waves started.
	/// </summary>
	public int numeroVague = -1;
	public GameObject ModelBot;

	/// <summary>
	/// Tutorial objective text, drawn at the top right by OnGUI and replaced at each tutorial step.
	/// </summary>
	private string objectifActuel = string.Empty;

	/// <summary>
	/// Hits scored by team 1, meaning hits on Team2 characters; PersoTouche credits the side
	/// opposite the one hit.
	/// </summary>
	public int nombreTouchesTeam1;
	public int nombreTouchesTeam2;

	/// <summary>
	/// Hits made by the player; it drives the elimination part of the reputation and money gains
	/// and the share message.
	/// </summary>
	public int nombreTouchesJoueur;
	/// <summary>
	/// Objectives credited to the player's side, set in GainRessourcesPartie and multiplied by
	/// gainArgentObjectif for the money gain.
	/// </summary>
	public int nombreObjectifsTeam1;
	public int nombreObjectifsTeam2;
	/// <summary>
	/// Times the player was hit, shown as Sorties on the result screen and stored as a
	/// per-character record.
	/// </summary>
	public int nombreFoisJoueurTouche;

	public int ticketsTeam1;
	public int ticketsTeam2;

	/// <summary>
	/// True from the end of the countdown until VictoireTeam finishes; it gates the checks in
	/// Update and switches OnGUI between the countdown or result screen and the in-match HUD.
	/// </summary>
	public bool partieLancee;
	/// <summary>
	/// Kept in step with Time.timeScale by SetPause: true exactly when time is frozen at 0.
	/// </summary>
	public bool modePause;

	public ParamBots parameters;
	public GameData gameData;

	public ProgressionEquipement equipedBilles;
	public ProgressionEquipement equipedArme;

	public GameObject fbConnection;
	/// <summary>
	/// Duration text such as 2'5'', rebuilt on every frame the result screen is drawn; it is null
	/// until that screen has been drawn once, which GetScore and the share message both read.
	/// </summary>
	private string tempsJeu;
	public Dialogue dataDialogue;

	// styles
	private GUIStyle StyleEcritureObjectifs;
	private GUIStyle StyleEcritureNoms;
	private GUIStyle StyleEcritureCountdown;

	private GUIStyle StyleBtnPause;
	private GUIStyle StyleFondPause;
	private GUIStyle StyleBtnMain;
	private GUIStyle StyleBtnOption;
	private GUIStyle StyleBtnRestart;
	private GUIStyle StyleBtnResume;
	private GUIStyle StyleFondMenu;

	private GUIStyle btnShare;

	private GUIStyle styleResources;
	private GUIStyle StyleFondVictoire;
	private GUIStyle StyleFondDefaite;
	private GUIStyle StyleFelicitation;
	private GUIStyle btnVide;
	private GUIStyle styleTitre;
	private GUIStyle fondOption;

	private GUIStyle styleBotPortraitIn;
	private GUIStyle styleBotPortraitOut;

	private GUIStyle drapeau;

	private GUIStyle btnRetour;

	/// <summary>
	/// Time.fixedTime when the round was set up; the countdown is measured from it.
	/// </summary>
	private float DateStartCR;
	/// <summary>
	/// Time.fixedTime when the countdown ended; match timers and dureePartie are measured from it.
	/// </summary>
	private float startTime;
	/// <summary>
	/// Match length in seconds, fixed by VictoireTeam and used for the result screen and time
	/// records.
	/// </summary>
	private float dureePartie;

	/// <summary>
	/// 0 while the match is undecided, then 1 for the player's side or 2 for the enemy; the first
	/// VictoireTeam call that finds 0 sets it, and InitialisationManche resets it.
	/// </summary>
	public int teamGagnante;

	public ModeJeuData modeJeu;

	private bool showOptions;

	private float startPositionBotInfo;
	private float incrementationPositionBotInfo;

	// survival shoot
	public Transform sortieBots;
	private GameObject[] spawnPoints;
	/// <summary>
	/// Time.fixedTime of the last SurvivalShoot spawn, spacing spawns by dureeRespawnBot.
	/// </summary>
	private float dateLastSpawn;
	/// <summary>
	/// Time.fixedTime when the current SurvivalShoot wait began; public so it can be read
	/// elsewhere.
	/// </summary>
	public float dateDebutAttente;

	/// <summary>
	/// Bots spawned so far in the current wave, capped at modeJeu.nombreParVague.
	/// </summary>
	public int nombreSpawn;

	/// <summary>
	/// Team2 hits counted in the current wave; when it equals nombreParVague the wave is over.
	/// </summary>
	public int nombreBotElimines;

	// survival Flag
	private GameObject modeleFlag;
	private GameObject[] positionsFlag;
	/// <summary>
	/// Flags captured this round, counted by GetFlag; it decides the SurvivalFlag rewards and can
	/// turn a loss into a win in VictoireTeam.
	/// </summary>
	private int nbrFlagCaptures;

	/// <summary>
	/// The flag instance currently in the scene, destroyed on the next InitialisationManche.
	/// </summary>
	private GameObject flag;
	private bool flagAlive;
	// fin survival

	private GameObject modeleQG;
	private GameObject[] positionsQG;
	private GameObject ObjectifQG;

	/// <summary>
	/// Tutorial step from 0 to 7: Update checks the goal of the current step, and CallNextTuto
	/// starts the next dialogue and advances it.
	/// </summary>
	private int elementTuto;

	/// <summary>
	/// Tutorial step 0 sets each flag when a finger drag moves in that direction; the flags stay
	/// set, so the four directions can be done in any order over any number of drags.
	/// </summary>
	public bool lookUp;
	public bool lookDown;
	public bool lookLeft;
	public bool lookRight;

	/// <summary>
	/// Ensures the end of the tutorial saves and loads the menu only once, although Update keeps
	/// running step 7.
	/// </summary>
	private bool tutoEnded;

	/// <summary>
	/// First the scene marker found by name, then replaced in CallNextTuto by the flag spawned at
	/// that marker; later steps destroy and measure distance to the spawned flag.
	/// </summary>
	private GameObject flag1;
	private GameObject flag2;
	private GameObject flag3;

	private GameObject barman;
	private GameObject couvert;

	/// <summary>
	/// Reputation and money won this round, rebuilt from 0 by each InitialisationManche and filled
	/// by GainRessourcesPartie.
	/// </summary>
	private int gainReputation;
	private int gainArgent;

	private void Awake()
	{
		// Fetched in Awake, before any Start runs, so both singletons are ready when Start reads
		// them.
		gameData = GameData.GetInstance();
		parameters = ParamBots.GetInstance();
	}

	// Use this for initialization
	private void Start()
	{
		InitHUD();
		_SoundPlayer = GameObject.Find("MusicPlayer").GetComponent<LecteurSon>();

		// The tutorial has no stored mode data, so a fresh ModeJeuData is created with only Type
		// set; its other fields keep their defaults.
		if (parameters.type != ModeJeuData.TypePartie.Tutorial)
		{
			modeJeu = gameData.GetModeDataByType(parameters.type);
		}
		else
		{
			modeJeu = ModeJeuData.CreateInstance<ModeJeuData>();
			modeJeu.Type = ModeJeuData.TypePartie.Tutorial;
		}

		// The save entries are looked up by the Nom of the equipped weapon and paintball data.
		equipedArme = gameData.GetArmeSaveByName(gameData.GetEquippedArme().Nom);
		equipedBilles = gameData.GetBilleSaveByName(gameData.GetEquippedBille().Nom);
		// The bot prefab path is built from the selected character's Nom, so a prefab of exactly
		// that name must exist under Prefabs/PersonnagesBots.
		ModelBot = (GameObject)Resources.Load("Prefabs/PersonnagesBots/" + parameters.perso.Nom);
		modeleFlag = (GameObject)Resources.Load("Prefabs/Flag");
		modeleQG = (GameObject)Resources.Load("Prefabs/Objectif");

		// lancement pub de debut de partie
		if (UnityEngine.Random.Range(0, 100) < 70)
		{
			// Random.Range(0, 100) with ints gives 0 to 99, so the test passes for 70 of 100
			// values: an interstitial about 70% of the time.
			ChartboostMain.GetInstance().ShowDefaultInterstitial();
		}

		// InitialisationManche reads modeJeu, ModelBot, modeleFlag, modeleQG and _SoundPlayer, so
		// it has to run after all of them are set.
		InitialisationManche();
		// Collisions between the MainBot and Shoot layers, and below between MainBot and
		// ObstacleJoueur, are turned off for the whole physics scene.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("MainBot"), LayerMask.NameToLayer("Shoot"));
		// SleepTimeout.NeverSleep keeps the screen on during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("MainBot"), LayerMask.NameToLayer("ObstacleJoueur"));
	}

	/// <summary>
	/// Builds every GUIStyle once from Resources textures and fonts; only the text fonts depend on
	/// the resolution test.
	/// </summary>
	private void InitHUD()
	{
		styleResources = new GUIStyle();
		styleResources.alignment = TextAnchor.MiddleCenter;
		styleResources.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
		styleResources.normal.textColor = Color.yellow;

		StyleEcritureNoms = new GUIStyle();
		StyleEcritureNoms.alignment = TextAnchor.MiddleLeft;
		StyleEcritureNoms.normal.textColor = Color.yellow;
		StyleEcritureNoms.wordWrap = true;

		StyleEcritureCountdown = new GUIStyle();
		StyleEcritureCountdown.alignment = TextAnchor.MiddleCenter;
		StyleEcritureCountdown.font = (Font)Resources.Load("HUD/Police/COALITION_V2_25", typeof(Font));
		StyleEcritureCountdown.normal.textColor = Color.yellow;

		StyleEcritureObjectifs = new GUIStyle();
		StyleEcritureObjectifs.alignment = TextAnchor.UpperRight;
		StyleEcritureObjectifs.normal.textColor = Color.yellow;
		StyleEcritureObjectifs.wordWrap = true;

		StyleFondPause = new GUIStyle();
		StyleFondPause.normal.background = (Texture2D)Resources.Load("HUD/InGame/btn_pause", typeof(Texture2D));

		btnShare = new GUIStyle();
		btnShare.normal.background = (Texture2D)Resources.Load("HUD/Facebook/GUI_Bouton_Facebook", typeof(Texture2D));
		btnShare.alignment = TextAnchor.MiddleCenter;
		btnShare.normal.textColor = Color.white;

		// An empty style makes the pause button invisible, so only the icon drawn with
		// StyleFondPause shows under it.
		StyleBtnPause = new GUIStyle();

		styleTitre = new GUIStyle();
		styleTitre.alignment = TextAnchor.MiddleCenter;
		styleTitre.normal.textColor = Color.yellow;
		styleTitre.wordWrap = true;

		StyleBtnMain = new GUIStyle();
		StyleBtnMain.normal.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_Main_off", typeof(Texture2D));
		StyleBtnMain.hover.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_Main_on", typeof(Texture2D));

		StyleBtnOption = new GUIStyle();
		StyleBtnOption.normal.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_options_off", typeof(Texture2D));
		StyleBtnOption.hover.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_options_on", typeof(Texture2D));

		StyleBtnRestart = new GUIStyle();
		StyleBtnRestart.normal.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_restart_off", typeof(Texture2D));
		StyleBtnRestart.hover.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_restart_on", typeof(Texture2D));

		StyleBtnResume = new GUIStyle();
		StyleBtnResume.normal.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_resume_off", typeof(Texture2D));
		StyleBtnResume.hover.background = (Texture2D)Resources.Load("HUD/InGame/Menu/MenuInGame_resume_on", typeof(Texture2D));

		StyleFondMenu = new GUIStyle();
		StyleFondMenu.normal.background = (Texture2D)Resources.Load("HUD/InGame/Menu/Menu_fond", typeof(Texture2D));

		styleBotPortraitIn = new GUIStyle();
		styleBotPortraitIn.normal.background = (Texture2D)Resources.Load("HUD/InGame/btn_bot_in", typeof(Texture2D));

		styleBotPortraitOut = new GUIStyle();
		styleBotPortraitOut.normal.background = (Texture2D)Resources.Load("HUD/InGame/btn_bot_out", typeof(Texture2D));

		StyleFondVictoire = new GUIStyle();
		StyleFondVictoire.normal.background = (Texture2D)Resources.Load("HUD/InGame/FinPartie/victoire", typeof(Texture2D));

		StyleFondDefaite = new GUIStyle();
		StyleFondDefaite.normal.background = (Texture2D)Resources.Load("HUD/InGame/FinPartie/defaite", typeof(Texture2D));

		StyleFelicitation = new GUIStyle();
		StyleFelicitation.normal.background = (Texture2D)Resources.Load("HUD/InGame/FinPartie/palier", typeof(Texture2D));

		btnVide = new GUIStyle();
		btnVide.normal.background = (Texture2D)Resources.Load("HUD/MenuPrincipal/bouton_vide");
		btnVide.normal.textColor = Color.white;
		btnVide.alignment = TextAnchor.MiddleCenter;

		drapeau = new GUIStyle();
		drapeau.normal.background = (Texture2D)Resources.Load("HUD/InGame/flag");

		btnRetour = new GUIStyle();
		btnRetour.normal.background = (Texture2D)Resources.Load("HUD/MenuPrincipal/FlecheRetour");

		fondOption = new GUIStyle();
		fondOption.normal.background = (Texture2D)Resources.Load("HUD/InGame/Menu/Menu_fond");

		// Non-HD screens get the smaller font assets for objectives, titles, names and the blank
		// buttons; the other styles use the same fonts on both.
		if (!GameData.IsHD())
		{
			StyleEcritureObjectifs.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			styleTitre.font = (Font)Resources.Load("HUD/Police/COALITION_V2_20", typeof(Font));
			StyleEcritureNoms.font = (Font)Resources.Load("HUD/Police/COALITION_V2_12", typeof(Font));
			btnVide.font = (Font)Resources.Load("HUD/Police/COALITION_V2_12", typeof(Font));
		}
		else
		{
			StyleEcritureObjectifs.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
			styleTitre.font = (Font)Resources.Load("HUD/Police/COALITION_V2_25", typeof(Font));
			StyleEcritureNoms.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
			btnVide.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
		}
	}

	/// <summary>
	/// Resets the scene and counters for a new round; called from Start, the pause menu restart and
	/// the Rejouer button on the result screen.
	/// </summary>
	private void InitialisationManche()
	{
		FlurryMain.GetInstance().LogEvent("Play_" + Application.loadedLevelName);
		_SoundPlayer.PlaySound(1f);

		// The first round has nothing to remove; later rounds send Detruire to every character
		// still listed, the player included, before the lists are cleared below.
		if (numeroManche > 0)
		{
			SuppressionBots();
		}

		if (flag != null)
		{
			Destroy(flag);
		}

		if (ObjectifQG != null)
		{
			Destroy(ObjectifQG);
		}

		joueursTeam1.Clear();
		joueursTeam2.Clear();

		// Start points come from tags: the player uses stRedTeam[2], so at least three StartTeam1
		// objects are needed, and bots take stBlueTeam[i] for each i below NombreEnnemis.
		GameObject[] stRedTeam = GameObject.FindGameObjectsWithTag("StartTeam1");
		GameObject[] stBlueTeam = GameObject.FindGameObjectsWithTag("StartTeam2");

		if (modeJeu.Type == ModeJeuData.TypePartie.TimeAttack
			|| modeJeu.Type == ModeJeuData.TypePartie.Overkill
			|| modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag
			|| modeJeu.Type == ModeJeuData.TypePartie.QG)
		{
			// One bot per StartTeam2 point, in the order FindGameObjectsWithTag returns them.
			for (int i = 0; i < modeJeu.NombreEnnemis; i++)
			{
				SpawnBot(Teams.Team2, stBlueTeam[i].transform);
			}

			// Integer arithmetic: with 4 bots, (450 - 4 * 55) / 2 = 115.
			startPositionBotInfo = (450 - joueursTeam2.Count * 55) / 2;
		}

		GameObject joueurPrefab = (GameObject)Resources.Load("Prefabs/Joueur/Joueur");

		// The player spawns on the third team 1 start point facing the first team 2 start point;
		// the next line keeps only the yaw so the body stays upright.
		GameObject joueurGo = Instantiate(joueurPrefab, stRedTeam[2].transform.position, Quaternion.LookRotation(stBlueTeam[0].transform.position - stRedTeam[2].transform.position)) as GameObject;
		joueurGo.transform.localEulerAngles = new Vector3(0f, joueurGo.transform.localEulerAngles.y, 0f);
		joueur = joueurGo.GetComponent<MainPlayerTactil>();
		// The Team1 tag is what PersoTouche and SupprimerBot compare against.
		joueur.tag = "Team1";
		// Order matters here: the weapon is loaded, the player is bound to this match with Init,
		// the paintballs are set and then a reload runs.
		joueur.ChargerArme(gameData.GetArmeDataByName(gameData.GetEquippedArme().Nom));
		joueur.Init(this);
		joueur.ChangerBilles(gameData.GetBilleDataByName(gameData.GetEquippedBille().Nom), true);
		joueur.ActionRechargement();
		// Both look axes take the single sensitivity value from the options slider.
		joueurGo.GetComponent<MouseLookTactil>().sensitivityX = gameData.options.Sensibility;
		joueurGo.GetComponent<MouseLookTactil>().sensitivityY = gameData.options.Sensibility;

		joueursTeam1.Add(joueur.gameObject);

		// Lives depend on the mode, and only TimeAttack, SurvivalShoot and SurvivalFlag run
		// CheckPlayerLifes, which ends the match once NombreDeFoisTouche reaches nombreVies; the
		// tutorial leaves the value untouched.
		if (modeJeu.Type == ModeJeuData.TypePartie.Overkill ||
			modeJeu.Type == ModeJeuData.TypePartie.QG ||
			modeJeu.Type == ModeJeuData.TypePartie.Assaut)
		{
			joueur.nombreVies = 0;
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.TimeAttack)
		{
			joueur.nombreVies = 2;
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot)
		{
			joueur.nombreVies = 2;
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag)
		{
			joueur.nombreVies = 2;
		}

		if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot)
		{
			// The first wait is measured from dateDebutAttente = 0, so the first wave starts once
			// Time.fixedTime passes modeJeu.intervalAttente.
			spawnPoints = GameObject.FindGameObjectsWithTag("Spawn");
			sortieBots = GameObject.Find("SortieBot").transform;
			dateLastSpawn = 0;

			dateDebutAttente = 0;
			Attente = true;
			numeroVague = 0;

			nombreSpawn = 0;
			nombreBotElimines = 0;
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag)
		{
			// SpawnFlag filters positions by distance to the player, so it has to run after the
			// player is placed above.
			positionsFlag = GameObject.FindGameObjectsWithTag("FlagPosition");
			nbrFlagCaptures = 0;
			SpawnFlag();
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.QG)
		{
			positionsQG = GameObject.FindGameObjectsWithTag("QGPosition");
			SpawnQG();
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.Tutorial)
		{
			// A restart removes the earlier round's dialogue box and the flag its step had put up
			// (steps 2 to 4 show flags 1 to 3), and the look is asked for again.
			if (dataDialogue != null)
			{
				Destroy(dataDialogue.gameObject);
			}
			if (elementTuto >= 2 && elementTuto <= 4)
			{
				Destroy(new GameObject[] { flag1, flag2, flag3 }[elementTuto - 2]);
			}
			lookLeft = lookRight = lookUp = lookDown = false;

			// Tutorial setup: a new dialogue box opens, every control is hidden and CallNextTuto
			// reveals them one by one (joystick, crouch, sprint, fire, then aim).
			GameObject DialogueGo = Instantiate(Resources.Load("Prefabs/Dialogue")) as GameObject;
			dataDialogue = DialogueGo.GetComponent<Dialogue>();
			dataDialogue.Init("Barman", 4, true, 5, false);

			joueur.showAccroupi = false;
			joueur.showAim = false;
			joueur.showJoystick = false;
			joueur.showSprint = false;
			joueur.showTir = false;

			// Scene objects found by name: the barman for step 1 and the three flag markers for
			// steps 2 to 4.
			barman = GameObject.Find("Barman");
			couvert = GameObject.Find("Couvert_2m20");
			flag1 = GameObject.Find("FlagPosition1");
			flag2 = GameObject.Find("FlagPosition2");
			flag3 = GameObject.Find("FlagPosition3");

			objectifActuel = gameData.GetDialogue("Barman", 5).Objectif;
			elementTuto = 0;
		}

		// The counters are cleared only after setup, so a restart starts from zero hits,
		// objectives and gains.
		numeroManche++;
		teamGagnante = 0;
		nombreTouchesJoueur = 0;
		nombreTouchesTeam1 = 0;
		nombreTouchesTeam2 = 0;
		nombreFoisJoueurTouche = 0;
		nombreObjectifsTeam1 = 0;
		gainReputation = 0;
		gainArgent = 0;
		// Frees every cover so bots of the new round can take them.
		ReinitCouverts();
		// Restarts the countdown, which GestionGUIHorsJeu counts down from here.
		DateStartCR = Time.fixedTime;
	}

	private void SpawnBot(Teams team, Transform startPosition)
	{
		// Bots spawn at the start point with no rotation; the same Transform is kept in
		// bot.startPosition.
		GameObject botGo = Instantiate(ModelBot, startPosition.position, Quaternion.identity) as GameObject;
		Bots bot = botGo.GetComponent<Bots>();
		bot.botComportement = GetComportement();
		bot.startPosition = startPosition;
		bot.tag = team.ToString();
		// The first child is tagged too, so the bot needs at least one child; GetChild(0) throws
		// otherwise.
		bot.transform.GetChild(0).tag = team.ToString();

		// The bot joins its roster before bot.Init runs.
		if (team == Teams.Team1)
		{
			joueursTeam1.Add(bot.gameObject);
		}
		else
		{
			joueursTeam2.Add(bot.gameObject);
		}

		bot.Init(this, true);
	}

	/// <summary>
	/// Sends Detruire to every listed object but removes none, so the caller clears the lists
	/// afterwards.
	/// </summary>
	private void SuppressionBots()
	{
		foreach (GameObject joueur in joueursTeam1)
		{
			joueur.SendMessage("Detruire");
		}

		foreach (GameObject joueur in joueursTeam2)
		{
			joueur.SendMessage("Detruire");
		}
	}

	/// <summary>
	/// Anything not tagged Team1 is removed from team 2; List.Remove does nothing for an object not
	/// in the list. Removing a bot lowers the TimeAttack win threshold.
	/// </summary>
	public void SupprimerBot(GameObject bot)
	{
		if (bot.tag == "Team1")
		{
			joueursTeam1.Remove(bot);
		}
		else
		{
			joueursTeam2.Remove(bot);
		}

		bot.SendMessage("Detruire");
	}

	/// <summary>
	/// Every Couvert-tagged object must carry a ScriptCouvert, or GetComponent returns null and the
	/// assignment throws.
	/// </summary>
	private void ReinitCouverts()
	{
		GameObject[] couverts = GameObject.FindGameObjectsWithTag("Couvert");

		foreach (GameObject couvert in couverts)
		{
			couvert.GetComponent<ScriptCouvert>().Occupe = false;
		}
	}

	private void Update()
	{
		// In the tutorial OnGUI sets partieLancee on every GUI pass, so this block runs without
		// any countdown.
		if (partieLancee)
		{
			if (modeJeu.Type == ModeJeuData.TypePartie.TimeAttack
				|| modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot
				|| modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag)
			{
				CheckPlayerLifes();
			}

			// Runs in every mode, but CheckBotRepop acts only in Overkill and SurvivalFlag.
			CheckBotRepop();

			if (modeJeu.Type == ModeJeuData.TypePartie.Overkill)
			{
				CheckOverkill();
			}
			else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot)
			{
				CheckSurvival();
				CheckPlayerLifes();
			}
			else if (modeJeu.Type == ModeJeuData.TypePartie.Tutorial) // on fait le tuto
			{
				// The player is flagged as in dialogue exactly while a dialogue box is open.
				if (dataDialogue.Initialized)
				{
					joueur.DialogueActing = true;
				}
				else
				{
					joueur.DialogueActing = false;
				}

				if (elementTuto == 0)
				{
					// A positive horizontal drag sets lookLeft and a negative one lookRight;
					// vertical drags set lookUp and lookDown the same way.
					if (joueur.Comp.DeplacementDoigt.x > 0)
					{
						lookLeft = true;
					}
					else if (joueur.Comp.DeplacementDoigt.x < 0)
					{
						lookRight = true;
					}

					if (joueur.Comp.DeplacementDoigt.y > 0)
					{
						lookUp = true;
					}
					else if (joueur.Comp.DeplacementDoigt.y < 0)
					{
						lookDown = true;
					}

					if (lookDown && lookLeft && lookRight && lookUp)
					{
						CallNextTuto();
					}
				}
				else if (elementTuto == 1)
				{
					joueur.ClignotementJoystick = true;

					// Steps 1 to 3 pass when the player is within 2 units of the target; step 3
					// also requires crouching and step 4 sprinting.
					if (Vector3.Distance(barman.transform.position, joueur.transform.position) <= 2)
					{
						CallNextTuto();
					}
				}
				else if (elementTuto == 2)
				{
					joueur.ClignotementJoystick = true;

					if (Vector3.Distance(flag1.transform.position, joueur.transform.position) <= 2)
					{
						CallNextTuto();
					}
				}
				else if (elementTuto == 3)
				{
					joueur.ClignotementJoystick = false;
					joueur.ClignotementAccroupi = true;
					if (joueur.ModeAccroupi && Vector3.Distance(flag2.transform.position, joueur.transform.position) <= 2)
					{
						CallNextTuto();
					}
				}
				else if (elementTuto == 4)
				{
					// The blinking guides the player: the crouch button blinks until crouch is
					// released, then the sprint button blinks.
					if (joueur.ModeAccroupi)
					{
						joueur.ClignotementAccroupi = true;
						joueur.ClignotementSprint = false;
					}
					else
					{
						joueur.ClignotementAccroupi = false;
						joueur.ClignotementSprint = true;
					}

					if (joueur.ModeCourse && Vector3.Distance(joueur.transform.position, flag3.transform.position) <= 2)
					{
						CallNextTuto();
					}
				}
				else if (elementTuto == 5)
				{
					joueur.ClignotementSprint = false;
					joueur.ClignotementTir = true;

					// nombreBallesTirees counts all shots so far, so step 5 passes on the sixth
					// shot and step 6 needs more than 10 in total while aiming.
					if (joueur.nombreBallesTirees > 5)
					{
						CallNextTuto();
					}
				}
				else if (elementTuto == 6)
				{
					joueur.ClignotementTir = false;
					joueur.ClignotementAim = true;
					if (joueur.ModeAim)
					{
						joueur.ClignotementTir = true;
						joueur.ClignotementAim = false;
					}

					if (joueur.nombreBallesTirees > 10 && joueur.ModeAim)
					{
						CallNextTuto();
					}
				}
				else if (elementTuto == 7)
				{
					joueur.ClignotementTir = false;
					joueur.ClignotementAim = false;
					joueur.ModeAim = false;

					// The tutorial ends once the final dialogue has reached text 16 and closed;
					// SetPause(false) restores normal time before the save and the load of the bar
					// menu.
					if (dataDialogue.TexteActuel >= 16 && !dataDialogue.Initialized && !tutoEnded)
					{
						tutoEnded = true;
						SetPause(false);
						gameData.joueur.TutoBarman = true;
						StartCoroutine(gameData.SauvegarderXML());
						Chargement.GetInstance().Charger("_menu", "Bar", 3, 0);
					}
				}
			}
		}

		// Checked in every mode and state, paused or not; it loads _menu directly, without the
		// Pakistan choice made in QuitToMenu.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SetPause(false);
			Chargement.GetInstance().Charger("_menu", "Bar", 3, 0);
			return;
		}
	}

	private void OnGUI()
	{
		// A lower depth draws this GUI above GUI drawn with a higher depth.
		GUI.depth = -1;

		if (modeJeu.Type == ModeJeuData.TypePartie.Tutorial)
		{
			partieLancee = true;
			GUI.Label(new Rect(Screen.width * 0.7f, Screen.height * 0.2f, Screen.width * 0.27f, Screen.height * 0.2f), objectifActuel, StyleEcritureObjectifs);
		}

		if (modePause)
		{
			if (showOptions)
			{
				GUI.BeginGroup(new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.6f, Screen.height * 0.6f));
				GUI.Label(new Rect(0, 0, Screen.width * 0.6f, Screen.height * 0.6f), string.Empty, fondOption);

				// bouton de reglage de la sensibilité
				GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.05f, Screen.width * 0.4f, Screen.height * 0.04f), gameData.textesInterfaces["Sensibilite"].ToString() + " : " + gameData.options.Sensibility, styleResources);
				// The slider value from 0 to 2 is rounded to two decimals by formatting and
				// parsing back, e.g. 1.237 gives "1.24" and then 1.24; both use the current
				// culture.
				gameData.options.Sensibility = float.Parse(GUI.HorizontalSlider(new Rect(Screen.width * 0.175f, Screen.height * 0.125f, Screen.width * 0.25f, Screen.height * 0.07f), gameData.options.Sensibility, 0f, 2f).ToString("0.00"));

				// bouton de retour
				if (GUI.Button(new Rect(Screen.width * 0.0125f, Screen.height * 0.7f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, btnRetour))
				{
					SetPause(false);
				}

				// boutton de réglage de la langue
				GUI.Label(new Rect(Screen.width * 0.125f, Screen.height * 0.18f, Screen.width * 0.35f, Screen.height * 0.04f), gameData.textesInterfaces["Langue"].ToString(), styleResources);
				if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.23f, Screen.width * 0.195f, Screen.height * 0.064f), "Francais", btnVide))
				{
					gameData.ChangeLanguage("fr");
				}

				if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.23f, Screen.width * 0.195f, Screen.height * 0.064f), "English", btnVide))
				{
					gameData.ChangeLanguage("en");
				}

				// boutton de reglage de la musique
				GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.32f, Screen.width * 0.195f, Screen.height * 0.04f), gameData.textesInterfaces["Musique"].ToString(), styleResources);
				string music = "Off";
				if (gameData.options.music)
				{
					music = "On";
				}

				// The music toggle changes only the option value; it is saved when the window's
				// back button below runs SauvegarderXML.
				if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.37f, Screen.width * 0.195f, Screen.height * 0.064f), music, btnVide))
				{
					gameData.options.music = !gameData.options.music;
				}

				// boutton retour de la fenetre
				if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.5f, Screen.width * 0.195f, Screen.height * 0.064f), string.Empty, btnRetour))
				{
					StartCoroutine(gameData.SauvegarderXML());
					showOptions = false;
				}

				GUI.EndGroup();
			}
			else
			{
				// The pause menu is a square half the screen wide, centred, with buttons stacked
				// at eighths of its height.
				float _width = Screen.width * 0.5f;
				GUI.BeginGroup(new Rect((Screen.width - _width) / 2, (Screen.height - _width) / 2, _width, _width));
				GUI.Label(new Rect(0, 0, _width, _width), string.Empty, StyleFondMenu);

				// Bouton reprendre
				if (GUI.Button(new Rect(0, _width * 0.25f, _width, _width * 0.125f), string.Empty, StyleBtnResume))
				{
					SetPause(false);
				}

				if (GUI.Button(new Rect(0, _width * 0.375f, _width, _width * 0.125f), string.Empty, StyleBtnRestart))
				{
					// Clearing partieLancee first brings the countdown back, and
					// InitialisationManche resets teamGagnante and the counters before time is
					// unfrozen.
					partieLancee = false;
					InitialisationManche();
					SetPause(false);
				}

				// Bouton options
				if (GUI.Button(new Rect(0, _width * 0.5f, _width, _width * 0.125f), string.Empty, StyleBtnOption))
				{
					showOptions = true;
				}

				// Bouton retour au menu
				if (GUI.Button(new Rect(0, _width * 0.625f, _width, _width * 0.125f), string.Empty, StyleBtnMain))
				{
					QuitToMenu();
				}

				GUI.EndGroup();
			}
		}
		else
		{
			// The pause icon is drawn smaller inside a larger invisible button; both are sized
			// from the screen width so they stay square.
			GUI.Label(new Rect(Screen.width * 0.005f, Screen.width * 0.005f, Screen.width * 0.03f, Screen.width * 0.03f), string.Empty, StyleFondPause);
			if (GUI.Button(new Rect(0, 0, Screen.width * 0.07f, Screen.width * 0.07f), string.Empty, StyleBtnPause))
			{
				SetPause(true);
			}

			// The tutorial draws no mode title, countdown, result screen or in-match HUD.
			if (modeJeu.Type != ModeJeuData.TypePartie.Tutorial)
			{
				GUI.Label(new Rect(Screen.width * 0.065f, Screen.height * 0.033f, Screen.width * 0.22f, Screen.height * 0.065f), modeJeu.Type.ToString(), StyleEcritureObjectifs);
				GestionGUIHorsJeu();
				GestionGUIEnJeu();
			}
		}
	}

	private void QuitToMenu()
	{
		SetPause(false);
		string levelToLoad = "_menu";

		// These three levels go back to the _menu_Pakistan scene; every other level loads _menu.
		if (Application.loadedLevelName == "Apocalypcity" || Application.loadedLevelName == "PakistanJardin" || Application.loadedLevelName == "PakistanMaison")
		{
			levelToLoad = "_menu_Pakistan";
		}

		Chargement.GetInstance().Charger(levelToLoad, "Bar", 3, 0);
	}

	/// <summary>
	/// Each step opens the next Barman dialogue, reveals the matching control and advances
	/// elementTuto; step 6 only opens the last dialogue and leaves the objective text unchanged.
	/// </summary>
	private void CallNextTuto()
	{
		// 0 appui joystick
		if (elementTuto == 0)
		{
			joueur.showJoystick = true;
			StartCoroutine(dataDialogue.InitCo("Barman", 6, true, 6, false));
			objectifActuel = gameData.GetDialogue("Barman", 6).Objectif;
		}

		// 1 avancer
		else if (elementTuto == 1)
		{
			StartCoroutine(dataDialogue.InitCo("Barman", 7, true, 7, false));
			objectifActuel = gameData.GetDialogue("Barman", 7).Objectif;
			// The marker reference is replaced by a flag spawned at its position and rotated -90
			// degrees on X; the next step destroys this spawned flag, as does a restart.
			flag1 = Instantiate(Resources.Load("Prefabs/Flag"), flag1.transform.position, Quaternion.Euler(new Vector3(-90, 0f, 0f))) as GameObject;
			flag1.tag = "Untagged";
		}

		// 2 crouch
		else if (elementTuto == 2)
		{
			Destroy(flag1);
			joueur.showAccroupi = true;
			StartCoroutine(dataDialogue.InitCo("Barman", 8, true, 8, false));
			objectifActuel = gameData.GetDialogue("Barman", 8).Objectif;
			flag2 = Instantiate(Resources.Load("Prefabs/Flag"), flag2.transform.position, Quaternion.Euler(new Vector3(-90, 0f, 0f))) as GameObject;
			flag2.tag = "Untagged";
		}

		// 3 sprint
		else if (elementTuto == 3)
		{
			Destroy(flag2);
			joueur.showSprint = true;
			StartCoroutine(dataDialogue.InitCo("Barman", 9, true, 9, false));
			objectifActuel = gameData.GetDialogue("Barman", 9).Objectif;
			flag3 = Instantiate(Resources.Load("Prefabs/Flag"), flag3.transform.position, Quaternion.Euler(new Vector3(-90, 0f, 0f))) as GameObject;
			flag3.tag = "Untagged";
		}

		// 4 tir
		else if (elementTuto == 4)
		{
			Destroy(flag3);
			joueur.showTir = true;
			StartCoroutine(dataDialogue.InitCo("Barman", 10, true, 10, false));
			objectifActuel = gameData.GetDialogue("Barman", 10).Objectif;
		}
		else if (elementTuto == 5)
		{
			joueur.showAim = true;
			StartCoroutine(dataDialogue.InitCo("Barman", 11, true, 12, false));
			objectifActuel = gameData.GetDialogue("Barman", 11).Objectif;
		}
		else if (elementTuto == 6)
		{
			StartCoroutine(dataDialogue.InitCo("Barman", 13, true, 16, false));
		}

		elementTuto++;
	}

	/// <summary>
	/// Shown only before the match starts or after it ends: the countdown while teamGagnante is 0,
	/// otherwise the result screen.
	/// </summary>
	private void GestionGUIHorsJeu()
	{
		if (!partieLancee)
		{
			if (teamGagnante == 0)
			{
				// Elapsed time is rounded, e.g. with DureeCR 3 and 1.4 s elapsed the label shows 3
				// - 1 = 2; the match starts once the elapsed time rounds to 3, e.g. at 2.6 s.
				int _timeDebut = DureeCR - Mathf.RoundToInt(Time.fixedTime - DateStartCR);
				GUI.Label(new Rect(Screen.width * 0.45f, Screen.height * 0.3f, Screen.width * 0.1f, Screen.width * 0.1f), _timeDebut.ToString(), StyleEcritureCountdown);

				if (_timeDebut <= 0 && !partieLancee)
				{
					joueur.prompteur.SetTexte("GO");
					startTime = Time.fixedTime;
					partieLancee = true;
				}
			}
			else
			{
				GUIStyle styleFond;
				string _palier;

				// A team 1 result shows Victoire in TimeAttack and Felicitation in the other
				// modes; team 2 always shows Defaite.
				if (teamGagnante == 1)
				{
					if (modeJeu.Type == ModeJeuData.TypePartie.TimeAttack)
					{
						_palier = "Victoire";
						styleFond = StyleFondVictoire;
					}
					else
					{
						_palier = "Felicitation";
						styleFond = StyleFelicitation;
					}
				}
				else
				{
					_palier = "Defaite";
					styleFond = StyleFondDefaite;
				}

				float _width = Screen.width * 0.375f;

				// On non-HD screens the result square is as wide as the screen is tall.
				if (!GameData.IsHD())
				{
					_width = Screen.height;
				}

				GUI.BeginGroup(new Rect((Screen.width - _width) / 2, (Screen.height - _width) / 2, _width, _width));
				GUI.Label(new Rect(0, 0, _width, _width), string.Empty, styleFond);
				GUI.Label(new Rect(0, _width * 0.026f, _width, _width * 0.13f), gameData.textesInterfaces[_palier].ToString(), styleTitre);

				if (!alreadyPostOnFB)
				{
					// The share button appears only after a win and only until it has been pressed
					// once.
					if (teamGagnante == 1)
					{
						if (GUI.Button(new Rect(_width * 0.3f, _width * 0.12f, _width * 0.4f, _width * 0.1f), string.Empty, btnShare))
						{
							alreadyPostOnFB = true;
							FacebookMain.GetInstance().WantToPostMessage(
								"I just won a match on XFPaintball ! \n" +
								" I hit " + nombreTouchesJoueur +
								" opponents in " + tempsJeu +
								" for a score of " + gainReputation + " points !");
						}
					}
				}

				if (GUI.Button(new Rect(_width * 0.083f, _width * 0.83f, _width * 0.39f, _width * 0.14f), gameData.textesInterfaces["Rejouer"].ToString(), btnVide))
				{
					// partieLancee is already false after VictoireTeam, so replaying goes straight
					// back to the countdown.
					InitialisationManche();
				}

				if (GUI.Button(new Rect(_width * 0.526f, _width * 0.83f, _width * 0.39f, _width * 0.14f), gameData.textesInterfaces["Menu"].ToString(), btnVide))
				{
					QuitToMenu();
				}

				// For example 125.7 s gives min 2 and sec 5, shown as 2'5'' with no zero padding.
				int min = (int)(dureePartie / 60);
				int sec = (int)(dureePartie - (min * 60));

				tempsJeu = min + "'" + sec + "''";

				GUI.Label(new Rect(_width * 0.04f, _width * 0.25f, _width * 0.65f, _width * 0.052f), gameData.textesInterfaces["Duree"] + " : " + tempsJeu, StyleEcritureNoms);
				GUI.Label(new Rect(_width * 0.04f, _width * 0.3125f, _width * 0.65f, _width * 0.052f), gameData.textesInterfaces["Objectifs"] + " : " + nombreObjectifsTeam1, StyleEcritureNoms);
				GUI.Label(new Rect(_width * 0.04f, _width * 0.378f, _width * 0.65f, _width * 0.052f), gameData.textesInterfaces["Touches"] + " : " + nombreTouchesJoueur, StyleEcritureNoms);
				GUI.Label(new Rect(_width * 0.04f, _width * 0.443f, _width * 0.65f, _width * 0.052f), gameData.textesInterfaces["Sorties"] + " : " + nombreFoisJoueurTouche, StyleEcritureNoms);

				// Only a negative reputation gain turns red; the colour is reset before the money
				// line.
				if (gainReputation < 0)
				{
					GUI.color = Color.red;
				}

				GUI.Label(new Rect(_width * 0.04f, _width * 0.573f, _width * 0.9f, _width * 0.052f), gameData.textesInterfaces["GainNotoriete"] + " : " + gainReputation, StyleEcritureNoms);

				GUI.color = Color.white;
				GUI.Label(new Rect(_width * 0.04f, _width * 0.638f, _width * 0.9f, _width * 0.052f), gameData.textesInterfaces["GainArgent"] + " : " + gainArgent, StyleEcritureNoms);

				GUI.EndGroup();
			}
		}
	}

	public string[] GetScore()
	{
		// Returns the player's hits, the reputation gain and the duration text, in that order.
		return new string[3] { nombreTouchesJoueur.ToString(), gainReputation.ToString(), tempsJeu };
	}

	/// <summary>
	/// Draws the mode-specific HUD strip at the top of the screen while the match runs.
	/// </summary>
	private void GestionGUIEnJeu()
	{
		if (partieLancee)
		{
			float _width = Screen.width * 0.5f;
			float _height = Screen.height * 0.12f;

			GUI.BeginGroup(new Rect(Screen.width * 0.28f, Screen.height * 0.006f, _width, _height), string.Empty);

			if (modeJeu.Type == ModeJeuData.TypePartie.TimeAttack)
			{
				// TimeAttack shows the elapsed time and one portrait per team 2 bot, in roster
				// order, switching to the out style once the bot is dead.
				GUI.Label(new Rect(_width * 0.01f, _height * 0.24f, _width * 0.5f, _height * 0.3f), "Time : " + (Time.fixedTime - startTime).ToString("0.00"), StyleEcritureObjectifs);

				int i = 0;

				float marginBots = _width * 0.545f;

				foreach (GameObject botGo in joueursTeam2)
				{
					Bots bot = botGo.GetComponent<Bots>();

					if (bot.Dead)
					{
						GUI.Label(new Rect(marginBots + i * _width * 0.15f, _height * 0.01f, _width * 0.14f, _width * 0.14f), string.Empty, styleBotPortraitOut);
					}
					else
					{
						GUI.Label(new Rect(marginBots + i * _width * 0.15f, _height * 0.01f, _width * 0.14f, _width * 0.14f), string.Empty, styleBotPortraitIn);
					}

					++i;
				}
			}
			else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot)
			{
				if (Attente)
				{
					// The wave shown while waiting is numeroVague + 1 because numeroVague only
					// increases when the wait ends.
					GUI.Label(new Rect(0, 0, _width * 0.32f, _height * 0.22f), gameData.textesInterfaces["AttenteVague"] + " " + (numeroVague + 1), StyleEcritureCountdown);
				}
				else if (numeroVague != 0 && dateDebutAttente + modeJeu.intervalAttente + 3f > Time.fixedTime)
				{
					GUI.Label(new Rect(0, 0, _width * 0.32f, _height * 0.22f), gameData.textesInterfaces["Vague"] + " " + numeroVague + " " + gameData.textesInterfaces["Lancee"] + " !", StyleEcritureCountdown);
				}
			}
			else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag)
			{
				GUI.Label(new Rect(_width * 0.21f, 0, _width * 0.14f, _width * 0.14f), string.Empty, drapeau);
				GUI.Label(new Rect(_width * 0.35f, _height * 0.24f, _width * 0.32f, _height * 0.8f), nbrFlagCaptures.ToString(), StyleEcritureCountdown);
			}
			else if (modeJeu.Type == ModeJeuData.TypePartie.Overkill)
			{
				GUI.Label(new Rect(_width * 0.02f, _height * 0.2f, _width * 0.3f, _height * 0.25f), gameData.textesInterfaces["TempsRestant"] + " : ", StyleEcritureObjectifs);
				// Remaining Overkill time, rounded to whole seconds.
				GUI.Label(new Rect(_width * 0.3f, _height * 0.2f, _width * 0.2f, _height * 0.3f), (modeJeu.TempMaxPartie - (Time.fixedTime - startTime)).ToString("0") + " s", StyleEcritureObjectifs);
				GUI.Label(new Rect(_width * 0.45f, _height * 0.2f, _width * 0.48f, _height * 0.3f), gameData.textesInterfaces["Touches"] + " : " + nombreTouchesJoueur, StyleEcritureObjectifs);
			}

			GUI.EndGroup();
		}
	}

	/// <summary>
	/// The selected behaviour name "Aleatoire" picks a random behaviour for each bot; any other
	/// name is looked up directly.
	/// </summary>
	private Comportement GetComportement()
	{
		if (parameters.SelectableComportements[parameters.selectedComportement] == "Aleatoire")
		{
			return GetRandomComportement();
		}
		else
		{
			return parameters.GetComportementByName(parameters.SelectableComportements[parameters.selectedComportement]);
		}
	}

	private Comportement GetRandomComportement()
	{
		// Range(0, Count) never returns Count; an empty behaviour list gives 0, and indexing it
		// throws.
		int rand = UnityEngine.Random.Range(0, parameters.datas[parameters.actualData].comportements.Count);
		return parameters.datas[parameters.actualData].comportements[rand];
	}

	/// <summary>
	/// Team is the team of the character that was hit, so the point goes to the other team. In
	/// TimeAttack a side wins once its hit count reaches the size of the opposing roster, so each
	/// hit is treated as one elimination.
	/// </summary>
	public void PersoTouche(string Team, bool parJoueur, bool estJoueur = false)
	{
		if (Team == "Team1")
		{
			nombreTouchesTeam2 += 1;
		}
		else
		{
			nombreTouchesTeam1 += 1;
		}

		if (parJoueur)
		{
			nombreTouchesJoueur += 1;
		}

		if (estJoueur)
		{
			nombreFoisJoueurTouche += 1;
		}

		if (modeJeu.Type == ModeJeuData.TypePartie.TimeAttack)
		{
			// Team 1 is checked first. With 3 enemy bots, the third Team2 hit wins; team 1 holds
			// only the player, so in TimeAttack one hit on a Team1 character is enough for team 2.
			if (nombreTouchesTeam1 >= joueursTeam2.Count)
			{
				StartCoroutine(VictoireTeam(1));
			}
			else if (nombreTouchesTeam2 >= joueursTeam1.Count)
			{
				StartCoroutine(VictoireTeam(2));
			}
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot)
		{
			// In SurvivalShoot only hits on Team2 count toward ending the wave.
			if (Team == "Team2")
			{
				nombreBotElimines++;
			}
		}
	}

	/// <summary>
	/// Several calls can arrive, but only the first that finds teamGagnante at 0 settles the match;
	/// later calls just stop the music again.
	/// </summary>
	private IEnumerator VictoireTeam(int numero)
	{
		_SoundPlayer.StopSound(1f);
		if (teamGagnante == 0)
		{
			joueur.StopAllSounds();

			teamGagnante = numero;
			// A loss still counts as a win for team 1 in SurvivalFlag after 2 or more captures,
			// and in Overkill after 2 or more player hits.
			if ((modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag && nbrFlagCaptures > 1)
				|| (modeJeu.Type == ModeJeuData.TypePartie.Overkill && nombreTouchesJoueur > 1))
			{
				teamGagnante = 1;
			}

			dureePartie = Time.fixedTime - startTime;

			// attente de quelques secs avant le lancement
			yield return new WaitForSeconds(2.00f);

			// Test matches skip rewards and statistics entirely.
			if (!parameters.partieTest)
			{
				if (teamGagnante == 1)
				{
					GainRessourcesPartie(true);
				}
				else
				{
					GainRessourcesPartie(false);
				}

				EnregistrerScorePartie();
			}

			// lancement pub de fin de partie
			if (UnityEngine.Random.Range(0, 100) < 20)
			{
				ChartboostMain.GetInstance().ShowDefaultInterstitial();
			}

			partieLancee = false;
		}
	}

	private void CheckPlayerLifes()
	{
		// For example with nombreVies 2, the match is lost as soon as NombreDeFoisTouche reaches
		// 2.
		if (joueur.nombreVies <= joueur.NombreDeFoisTouche)
		{
			StartCoroutine(VictoireTeam(2));
		}
	}

	/// <summary>
	/// WaitForSeconds and Time.fixedTime are both scaled time, so a timeScale of 0 also freezes the
	/// match timers and the VictoireTeam delay.
	/// </summary>
	private void SetPause(bool pause)
	{
		if (pause)
		{
			Time.timeScale = 0f;
			modePause = true;
		}
		else
		{
			Time.timeScale = 1f;
			modePause = false;
		}
	}

	private void CheckBotRepop()
	{
		if (modeJeu.Type == ModeJeuData.TypePartie.Overkill || modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag)
		{
			foreach (GameObject botGo in joueursTeam2)
			{
				Bots bot = botGo.GetComponent<Bots>();
				// A dead bot with a nonzero DeadTime revives once dureeRespawnBot has passed, e.g.
				// dead at 40.0 with a delay of 5 revives on the first frame after 45.0; resetting
				// DeadTime to 0 stops the revive from running twice.
				if (bot.Dead && bot.DeadTime > 0 && Time.fixedTime - bot.DeadTime > modeJeu.dureeRespawnBot)
				{
					bot.SetParameters();
					bot.DeadTime = 0f;
					bot.Dead = false;
				}
			}
		}
	}

	private void CheckOverkill()
	{
		// Lasting TempMaxPartie in Overkill ends the match as a team 1 win.
		if (Time.fixedTime - startTime > modeJeu.TempMaxPartie)
		{
			StartCoroutine(VictoireTeam(1));
		}
	}

	private void CheckSurvival()
	{
		if (!Attente)
		{
			// During a wave a bot spawns at a random spawn point when more than dureeRespawnBot
			// has passed since the last spawn, until nombreParVague bots have spawned.
			if (dateLastSpawn + modeJeu.dureeRespawnBot < Time.fixedTime && nombreSpawn < modeJeu.nombreParVague)
			{
				// Random.Range with int bounds leaves out the upper bound, so any spawn point in the
				// array may be picked.
				Transform spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)].transform;
				SpawnBot(Teams.Team2, spawnPoint);
				dateLastSpawn = Time.fixedTime;
				nombreSpawn++;
			}
		}
		else if (Attente && dateDebutAttente + modeJeu.intervalAttente < Time.fixedTime)
		{
			numeroVague++;
			Attente = false;
		}

		// Equality is used, so the wave ends exactly when the count of Team2 hits reaches
		// nombreParVague; the wait then restarts and the counters are cleared.
		if (nombreBotElimines == modeJeu.nombreParVague)
		{
			dateDebutAttente = Time.fixedTime;
			Attente = true;
			nombreSpawn = 0;
			nombreBotElimines = 0;

			// With nombreVagues 3: clearing wave 1 gives 1 + 1 < 3 and play goes on, while
			// clearing wave 2 gives 2 + 1 >= 3 and team 1 wins.
			if (numeroVague + 1 >= modeJeu.nombreVagues)
			{
				StartCoroutine(VictoireTeam(1));
			}
		}
	}

	private void SpawnFlag()
	{
		List<GameObject> positions = new List<GameObject>();
		// Only flag positions more than 30 units from the player are kept.
		foreach (GameObject position in positionsFlag)
		{
			if (Vector3.Distance(position.transform.position, joueur.transform.position) > 30)
			{
				positions.Add(position);
			}
		}

		// The upper bound is left out, so any far-enough position may be chosen. If no
		// position is far enough, positions is empty and indexing it throws.
		int rand = UnityEngine.Random.Range(0, positions.Count);

		// gestion de la position du drapeau
		RaycastHit hit;
		// Layer mask with one bit for each of the Obstacle, Ground and Niveau1 layers.
		int mask = (1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Niveau1"));

		// A ray cast straight down, up to 1000 units, places the flag on the first surface below
		// the position; on a miss only an error is logged, no flag is made and the flag field
		// keeps its previous reference.
		if (Physics.Raycast(new Ray(positions[rand].transform.position, new Vector3(0, -1, 0)), out hit, 1000, mask))
		{
			flag = Instantiate(modeleFlag, hit.point, Quaternion.Euler(new Vector3(-90f, 0f, 0f))) as GameObject;
		}
		else
		{
			Debug.LogError("Impossible de positionner le drapeau " + positions[rand].name + " en " + positions[rand].transform.position);
		}
	}

	private void SpawnQG()
	{
		// The upper bound is left out, so any QG position may be used.
		int rand = UnityEngine.Random.Range(0, positionsQG.Length);
		// The QG objective is named Objectif.
		ObjectifQG = Instantiate(modeleQG, positionsQG[rand].transform.position, Quaternion.identity) as GameObject;
		ObjectifQG.name = "Objectif";
	}

	public void GetFlag()
	{
		// Captures are counted in every mode, but a new flag spawns only in SurvivalFlag.
		nbrFlagCaptures++;
		if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag)
		{
			SpawnFlag();
		}
	}

	/// <summary>
	/// Adds the objective part of the reward, which depends on the mode, then the per-hit part, and
	/// credits both to the player's profile.
	/// </summary>
	private void GainRessourcesPartie(bool gagne)
	{
		if (modeJeu.Type == ModeJeuData.TypePartie.TimeAttack)
		{
			if (gagne)
			{
				nombreObjectifsTeam1 = 1;
				gainReputation += modeJeu.gainReputObjectif;
			}
			else
			{
				// A TimeAttack loss earns no objective reputation, while an Overkill loss below
				// subtracts one objective's worth.
				gainReputation = 0;
			}
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.Overkill)
		{
			if (gagne)
			{
				nombreObjectifsTeam1 = 1;
				gainReputation += modeJeu.gainReputObjectif;
			}
			else
			{
				gainReputation -= modeJeu.gainReputObjectif;
			}
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot)
		{
			// SurvivalShoot pays nothing for objectives below wave 2; from then on it pays per
			// wave, e.g. wave 3 with gainReputObjectif 100 gives 300.
			if (numeroVague < 2)
			{
				gainReputation = 0;
			}
			else
			{
				nombreObjectifsTeam1 = numeroVague;
				gainReputation += modeJeu.gainReputObjectif * numeroVague;
			}
		}
		else if (modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag)
		{
			nombreObjectifsTeam1 = nbrFlagCaptures;
			if (nbrFlagCaptures < 2)
			{
				gainReputation = 0;
			}
			else
			{
				gainReputation += modeJeu.gainReputObjectif * nbrFlagCaptures;
			}
		}

		// For example an Overkill win with gainReputObjectif 100, gainReputElimination 10 and 4
		// hits gives 100 + 40 = 140.
		gainReputation += nombreTouchesJoueur * modeJeu.gainReputElimination;
		gameData.joueur.Reputation += gainReputation;

		// A TimeAttack loss, or SurvivalShoot below wave 2, leaves nombreObjectifsTeam1 at 0, so
		// only hits earn money.
		gainArgent += modeJeu.gainArgentObjectif * nombreObjectifsTeam1;
		gainArgent += nombreTouchesJoueur * modeJeu.gainArgentElimination;
		gameData.joueur.Argent += gainArgent;

		// Save
		StartCoroutine(parameters.SauvegarderXML());
	}

	/// <summary>
	/// Updates the per-character records on parameters.perso and the global totals on
	/// gameData.joueur, unlocks content, then saves.
	/// </summary>
	private void EnregistrerScorePartie()
	{
		// Gestion des ennemis tués en equipe / partie
		if (nombreTouchesJoueur > parameters.perso.EnnemisElimines) // joueur
		{
			parameters.perso.EnnemisElimines = nombreTouchesJoueur;
		}

		gameData.joueur.EnnemisElminies += nombreTouchesJoueur; // joueur

		// Gestion du meilleur temps
		if (teamGagnante == 1)
		{
			// A MeilleurTemps of 0 means no time yet, so the first win always sets it.
			if (dureePartie < parameters.perso.MeilleurTemps || parameters.perso.MeilleurTemps == 0)
			{
				parameters.perso.MeilleurTemps = dureePartie;
			}
		}

		// Gestion du nombre de touches dans une partie
		if (nombreFoisJoueurTouche < parameters.perso.NbrSorties || parameters.perso.NbrPartie == 0) // joueur
		{
			parameters.perso.NbrSorties = nombreFoisJoueurTouche;
		}

		gameData.joueur.NbrSorties += nombreFoisJoueurTouche;

		// Gestion des victoires et defaites
		if (teamGagnante == 1) // joueur
		{
			gameData.joueur.NbrGagnees++;
			parameters.perso.NbrGagnees++;
		}
		else
		{
			gameData.joueur.NbrPerdues++;
			parameters.perso.NbrPerdues++;
		}

		// Unlocks follow from a TimeAttack or Overkill win, from at least one flag in
		// SurvivalFlag, or from at least one wave started in SurvivalShoot; the last two do not
		// require a win.
		if (((modeJeu.Type == ModeJeuData.TypePartie.TimeAttack || modeJeu.Type == ModeJeuData.TypePartie.Overkill) && teamGagnante == 1)
			|| ((modeJeu.Type == ModeJeuData.TypePartie.SurvivalFlag && nbrFlagCaptures >= 1) || (modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot && numeroVague >= 1)))
		{
			parameters.perso.DebloqueBarman = true;
			gameData.GetMapByName(Application.loadedLevelName).Debloquee = true;
			gameData.GetModeByName(parameters.type.ToString()).Debloquee = true;

			// Each listed character unlocks the next one in a fixed chain; Ben unlocks two.
			if (parameters.perso.Nom == "David")
			{
				gameData.GetPersoSaveByName("Marco").Debloque = true;
			}
			else if (parameters.perso.Nom == "Marco")
			{
				gameData.GetPersoSaveByName("Ben").Debloque = true;
			}
			else if (parameters.perso.Nom == "Ben")
			{
				gameData.GetPersoSaveByName("Juan").Debloque = true;
				gameData.GetPersoSaveByName("Tony").Debloque = true;
			}
			else if (parameters.perso.Nom == "Tony")
			{
				gameData.GetPersoSaveByName("Brad").Debloque = true;
			}
			else if (parameters.perso.Nom == "Brad")
			{
				gameData.GetPersoSaveByName("Mike").Debloque = true;
			}
		}

		gameData.joueur.NbrPartie++;
		parameters.perso.NbrPartie++;

		gameData.joueur.TempsTotal += dureePartie;
		parameters.perso.TempsTotal += dureePartie;

		gameData.GetEquippedArme().Utilisee = true;

		// Keeps the fewest shots fired in one match, with 0 treated as no record yet.
		if (joueur.nombreBallesTirees < parameters.perso.NbrBillesTirees || parameters.perso.NbrBillesTirees == 0) // joueur
		{
			parameters.perso.NbrBillesTirees = joueur.nombreBallesTirees;
		}

		gameData.joueur.NbrBillesTirees += joueur.nombreBallesTirees;

		// Save
		StartCoroutine(gameData.SauvegarderXML());
	}
}
