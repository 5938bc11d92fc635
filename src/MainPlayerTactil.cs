/*
 * Runs a first-person player on a touch screen, with mouse and keyboard standing in for touches
 * when in the editor. The player shoots, aims, crouches, sprints and reloads, and the class draws
 * the matching buttons, crosshair and ammo count with immediate-mode GUI and plays the hand and
 * weapon animations. Each frame, Update handles input and aim assist while alive, then the reload
 * prompt, the respawn timer, the sweat overlays, the animation, the field of view and the footstep
 * sounds. Stance changes add to or subtract from one shared precision modifier, which sets both
 * the crosshair size and the random spread of each raycast shot. Awake builds the HUD; ChargerArme
 * must set ScriptArme before Init, since InitAnimation reads it, and ChangerBilles must set
 * ScriptBille before OnGUI or a shot reads it.
 */
using UnityEngine;
using System;

public class MainPlayerTactil : MonoBehaviour {

    /// <summary>
    /// Prefab instantiated in Awake; its MainsJoueur component supplies WeaponsLeft and
    /// WeaponsRight, replacing any inspector values.
    /// </summary>
    public GameObject modelMains;
    public Transform WeaponsRight;
    public Transform WeaponsLeft;
    
    /// <summary>
    /// Right-hand weapon child whose name matches the loaded ArmeData model; its audio source plays
    /// the shot and reload sounds.
    /// </summary>
    public Transform Arme;
    /// <summary>
    /// Resources prefab chosen in ChangerBilles; only the precision on its ScriptBille is read
    /// here.
    /// </summary>
    public Transform Projectile;
    /// <summary>
    /// Spawned at the barrel on every shot and parented to the weapon; ChangerBilles repaints its
    /// particle colours to the ball's splat tint.
    /// </summary>
    public GameObject EclaboussureModel;

    private AudioListener audioList;
    
    /// <summary>
    /// Barrel transforms used as shot origins; CanonSecondaire is set only for two-barrel animation
    /// types that have a matching left-hand model.
    /// </summary>
    private Transform Canon;
    private Transform CanonSecondaire;
    /// <summary>
    /// 1 when the main barrel fired last, 2 when the secondary did; GestionTir alternates on it for
    /// Double and Lapin weapons.
    /// </summary>
    private int LastTireur;

    public float VitesseProjectile = 30;
    /// <summary>
    /// Additive precision modifiers: a higher total shrinks the crosshair and narrows the spread,
    /// so the negative running value widens both.
    /// </summary>
    public float PrecisionCourse = -0.2f;
    public float PrecisionAccroupi = 0.1f;
    public float PrecisionAim = 0.2f;
    
    /// <summary>
    /// Field of view that the main camera eases toward while aiming.
    /// </summary>
    public float focaleAim = 40;
    /// <summary>
    /// SmoothDamp target for the camera field of view; leaving aim sets it to 50, not back to this
    /// starting 60.
    /// </summary>
    float destinationFocale = 60;
    public float dureeChangementFocale = 1.0f;
    
    /// <summary>
    /// Lerp rate per second for the aim vignette alpha.
    /// </summary>
    public float vitesseAlphaAIM = 0.1f;

    /// <summary>
    /// Hits taken before MainScript.PersoTouche is told; each hit still triggers the two-second
    /// respawn.
    /// </summary>
    public int nombreVies = 2;
    /// <summary>
    /// Radius of the aim-assist SphereCast fired from the screen centre.
    /// </summary>
    public float rayonSphere = 1;
    /// <summary>
    /// Lerp rate per second at which aim assist pulls the crosshair toward a visible bot's head.
    /// </summary>
    public float vitesseAideVisee = 0.1f;

    /// <summary>
    /// Maximum vertical camera offset, and minimum seconds between offsets, for ShakeEcranTir.
    /// </summary>
    public float decalageShakeCam = 0.05f;
    public float tempEntreShakes = 0.1f;
    
    
    private CharacterController Charac;
    private ScriptArmes ScriptArme;
    private ArmeData dataArme;

    private ScriptBille ScriptBille;
    private BilleData dataBilles;

    public MouseLookTactil Comp;

    public Camera cam;
    public Camera camArme;
    
    private int Fingers; //Nombre de doigts touchant l'écran
    private Vector2 Mouvement; //Gère le mouvement de la caméra

    private int MovementFingerID;

    private MainScriptPartie MainScript;

    /// <summary>
    /// Camera local position taken in Start; shake offsets are applied relative to it so they never
    /// accumulate.
    /// </summary>
    private Vector3 baseCamPosition;
    
    #region Style
    private GUIStyle StyleCrouch;
    private GUIStyle StyleShoot;
    private GUIStyle StyleEcritureMunitions;
    private GUIStyle StyleFondMunitions;
    private GUIStyle StyleViseur;
    private GUIStyle StyleAim;
    private GUIStyle StyleFondAim;
    private GUIStyle StyleCourir;
	private GUIStyle StyleViseurLock;
	private Texture2D leverTexture;
	private Texture2D coucherTexture;
	private GUIStyle StylePeintureTouche;
	#endregion
    
    /// <summary>
    /// Button areas in GUI coordinates (origin top-left), computed once in Awake from the screen
    /// size; IsIn flips touch Y to compare against them.
    /// </summary>
    private Rect ShootRect;
    private Rect AccroupiRect;
    private Rect CourirRect;
    private Rect AimRect;
    private Rect rechargerRect;
	
	private Vector2 TouchPosition;
    /// <summary>
    /// Crosshair position as a fraction of the screen with Y growing downward, as in the GUI; rays
    /// use 1 - y to reach viewport space.
    /// </summary>
    private Vector2 positionViseur;
    public bool showTir=true;
    public bool showAim=true;
    public bool showAccroupi=true;
    public bool showSprint=true;
    public bool showJoystick=true;
	/// <summary>
	/// True only on frames when aim assist is actively pulling the crosshair; selects the lock
	/// sprite.
	/// </summary>
	private bool cibleLock;
    public bool TirContinue; //Le joueur tire sans relacher
    public bool Tir; //Le joueur est en train de tirer
    private float DateDernierTir; //Permet de bloquer le tir en fonction de la cadence de tir
    /// <summary>
    /// Running sum of stance modifiers (sprint, crouch, aim); every path that enters a stance adds
    /// its value and every exit subtracts it, so the pairs have to stay balanced.
    /// </summary>
    private float ModificateurPrecision;
    /// <summary>
    /// Joystick penalty recomputed every frame from the stick distance, so it never accumulates.
    /// </summary>
    private float ModificateurPrecisionMouvement;
	public TexteInGame prompteur;
    public TexteInGame reloadMessage;
    /// <summary>
    /// Blink timer: visible flips every vitesseClignotement seconds, and each Clignotement flag
    /// makes its button draw, and mostly respond, only in the visible phase.
    /// </summary>
    public float lastClignotement = 0;
    public bool visible=false;
    public float vitesseClignotement=1f;
    public bool ClignotementTir=false;
    public bool ClignotementAim=false;
    public bool ClignotementAccroupi=false;
    public bool ClignotementSprint=false;
    public bool ClignotementJoystick=false;
    /// <summary>
    /// While true, touch input is ignored, Mouvement is zeroed and Tirer fires nothing.
    /// </summary>
    public bool DialogueActing = false;

    public Material[] TexturesSplatch=null;
    /// <summary>
    /// Decal types for world hits and for bot skins; ChangerBilles gives both the same splat
    /// material.
    /// </summary>
    public DecalType i_decalType=null;
    public DecalType i_blood=null;

    //Gestion Animation
    public bool ModeCourse;
    public bool ModeAccroupi;
    /// <summary>
    /// Standing controller height, captured in Init; crouching sets exactly half, and the crouch
    /// toggles compare against these exact values.
    /// </summary>
    private float Height;
    private int TapCount ;

    public GameObject[] ModelesCondensation;
    /// <summary>
    /// One overlay per condensation prefab; GestionCondensation addresses indices 0 to 2, so at
    /// least three prefabs are needed.
    /// </summary>
    private GUIScript[] condensation;

    private float dateDebutCourse;

    public bool ModeAim;
    /// <summary>
    /// After Awake, the first child of the instantiated hands; it carries the Animation component,
    /// and its parent is the root that Detruire destroys.
    /// </summary>
    private GameObject animatedModel;

    /// <summary>
    /// SmoothDamp velocity state for the main and weapon cameras, kept across frames.
    /// </summary>
    private float focaleVelocity;
    private float focaleArmeVelocity;

    private float alphaAim;
    private float destinationAlphaAim;
    
    //Mort
    public bool Dead;

    /// <summary>
    /// True from Recharger until ActionRechargement; blocks firing, aim toggles and sprint changes.
    /// </summary>
    private bool recharger;
    /// <summary>
    /// Rounds in the magazine; set only in ActionRechargement, so it starts at 0 and the first
    /// firing attempt triggers a reload.
    /// </summary>
    private int NombreBalles;
    public int nombreBallesTirees;
    public int NombreDeFoisTouche;

    

    /// <summary>
    /// Time of the last hit and the spawn pose that UpdateDeath restores.
    /// </summary>
    private float dateMort;
    private Vector3 startPosition;
    private Quaternion startQuaternion;

    private float dateDernierShake;
    
    //SONS
    public AudioClip sonTir;
    public AudioClip sonImpact;
    public AudioClip sonRecharger;

    public AudioClip sonTerre;
    public AudioClip sonBeton;
    public AudioClip sonBois;
    public AudioClip sonCourse;

    /// <summary>
    /// Surface footstep clip picked by OnTriggerEnter; it stays null until a SonMarche trigger is
    /// entered.
    /// </summary>
    private AudioClip sonMarche;

    private Texture2D agressif;
    private Texture2D defensif;
    private Texture2D equilibre;
    private GUIStyle guiOut;

    // Use this for initialization
    void Awake()
    {

        

        // The hands live as a separate object, not as a child; MainsJoueur.Init is given this
        // transform.
        animatedModel = Instantiate(modelMains, this.transform.position, this.transform.rotation) as GameObject;

        var mj = animatedModel.GetComponent<MainsJoueur>();
        WeaponsLeft = mj.WeaponsLeft;
        WeaponsRight = mj.WeaponsRight;
        mj.Init(transform);

        // The hands root is reached later only through this child's parent.
        animatedModel = this.animatedModel.transform.GetChild(0).gameObject;

        // Reuses HUD text objects already in the scene by name; otherwise it loads one and renames
        // it so a later Find locates it.
        GameObject _text=GameObject.Find("TexteInGame");
        if(_text==null){
            prompteur = ((GameObject)GameObject.Instantiate(Resources.Load("HUD/TexteInGame"))).GetComponent<TexteInGame>();
            prompteur.name = "TexteInGame";
        }else{
            prompteur = _text.GetComponent<TexteInGame>();
        }
        
        GameObject _reload=GameObject.Find("Reload");
        if(_reload==null){
            reloadMessage = ((GameObject)GameObject.Instantiate(Resources.Load("HUD/Reload"))).GetComponent<TexteInGame>();
            reloadMessage.name = "Reload";
        }else{
            reloadMessage = _reload.GetComponent<TexteInGame>();
            // A reload message left over in the scene is silenced so it does not show before the
            // ammo check.
            reloadMessage.Stop();
        }

        // Button rectangles use the screen size at Awake and are not rebuilt if it changes.
        ChargementHUD();
    }

    private void Start()
    {
        // Start runs after Awake, so the spawn pose is the one placed in the scene.
        gameObject.name = "Joueur";
        startPosition = transform.position;
        startQuaternion = transform.rotation;
        baseCamPosition = cam.transform.localPosition;
	}

    /// <summary>
    /// MainPartie defaults to null, but Update, OnGUI and every shot dereference MainScript, so
    /// play needs a real value.
    /// </summary>
    public void Init(MainScriptPartie MainPartie=null)
    {
        positionViseur = new Vector2(0.5f, 0.5f);
        this.MainScript = MainPartie;
        Charac = this.gameObject.GetComponent<CharacterController>();
        Comp = transform.GetComponent<MouseLookTactil>();
		Comp.InitMainPlayer(this);
        // The standing height must be read before any crouch halves it.
        Height = Charac.height;
		transform.GetComponent<MouseLookTactil>().MainScript = MainPartie;

        Transform Englobator = transform.FindChild("Englobator");

        // The camera is found by child name, overriding the inspector field.
        cam = transform.FindChild("MainCamera").camera;
        audioList = cam.GetComponent<AudioListener>();

        ChargementCondensation();
        // InitAnimation reads ScriptArme.typeAnim, so ChargerArme must already have run.
        InitAnimation();


		//Si nous ne sommes PAS dans l'éditeur
		if(!Application.isEditor){
            // On device, the mouse look components are turned off and MouseLookTactil gets its
            // input from TouchFPS instead.
            this.gameObject.GetComponent<MouseLook>().enabled=false;
            cam.GetComponent<MouseLook>().enabled = false;
		}
    }

    void ChargementHUD(){
        guiOut = new GUIStyle();
        guiOut.normal.background = (Texture2D)Resources.Load("HUD/InGame/btn_bot_out");

        if (GameData.IsHD())
        {
            // Sizes scale with the width only, so buttons stay square. On an HD 1920x1080 screen
            // the shoot button sits at x 1536, y 810, and is 144 px wide and tall.
            ShootRect = new Rect(Screen.width * 0.8f, Screen.height * 0.75f, Screen.width * 0.075f, Screen.width * 0.075f);
            CourirRect = new Rect(Screen.width * 0.02f, Screen.height * 0.47f, Screen.width * 0.08f, Screen.width * 0.08f);
            AccroupiRect = new Rect(Screen.width * 0.02f, Screen.height * 0.88f, Screen.width * 0.06f, Screen.width * 0.06f);
            AimRect = new Rect(Screen.width * 0.89f, Screen.height * 0.62f, Screen.width * 0.06f, Screen.width * 0.06f);
            // The top-right area is both the reload button and the backdrop of the ammo label.
            rechargerRect = new Rect(Screen.width * 0.79f, Screen.height * 0f, Screen.width * 0.200f, Screen.width * 0.1f);
        }
        else
        {
            ShootRect = new Rect(Screen.width * 0.8f, Screen.height * 0.75f, Screen.width * 0.085f, Screen.width * 0.085f);
            CourirRect = new Rect(Screen.width * 0.02f, Screen.height * 0.47f, Screen.width * 0.09f, Screen.width * 0.09f);
            AccroupiRect = new Rect(Screen.width * 0.02f, Screen.height * 0.86f, Screen.width * 0.070f, Screen.width * 0.070f);
            AimRect = new Rect(Screen.width * 0.89f, Screen.height * 0.6f, Screen.width * 0.070f, Screen.width * 0.070f);
            rechargerRect = new Rect(Screen.width * 0.79f, Screen.height * 0f, Screen.width * 0.210f, Screen.width * 0.105f);
        }

        coucherTexture = (Texture2D)Resources.Load("HUD/InGame/btn_crouch", typeof(Texture2D));
        leverTexture = (Texture2D)Resources.Load("HUD/InGame/btn_up", typeof(Texture2D));

        agressif = (Texture2D)Resources.Load("HUD/InGame/difficile", typeof(Texture2D));
        defensif = (Texture2D)Resources.Load("HUD/InGame/facile", typeof(Texture2D));
        equilibre = (Texture2D)Resources.Load("HUD/InGame/moyen", typeof(Texture2D));

        StyleCrouch = new GUIStyle();
        // The crouch button starts with the standing texture; Accroupir and Selever swap it.
        StyleCrouch.normal.background = leverTexture;

        //StyleShoot
        StyleShoot = new GUIStyle();
        StyleShoot.normal.background = (Texture2D)Resources.Load("HUD/InGame/btn_tir", typeof(Texture2D));

        StyleViseur = new GUIStyle();
        StyleViseur.normal.background = (Texture2D)Resources.Load("HUD/InGame/cible", typeof(Texture2D));

        StyleAim = new GUIStyle();
        StyleAim.normal.background = (Texture2D)Resources.Load("HUD/InGame/btn_cible", typeof(Texture2D));

        StyleFondAim = new GUIStyle();
        StyleFondAim.normal.background = (Texture2D)Resources.Load("HUD/InGame/vignettage", typeof(Texture2D));

        StyleViseurLock = new GUIStyle();
        StyleViseurLock.normal.background = (Texture2D)Resources.Load("HUD/InGame/cible_Lock", typeof(Texture2D));

        StyleCourir = new GUIStyle();
        StyleCourir.normal.background = (Texture2D)Resources.Load("HUD/InGame/sprint", typeof(Texture2D));

        StylePeintureTouche = new GUIStyle();
        StylePeintureTouche.normal.background = (Texture2D)Resources.Load("HUD/InGame/peinture", typeof(Texture2D));

        StyleFondMunitions = new GUIStyle();
        StyleFondMunitions.normal.background = (Texture2D)Resources.Load("HUD/InGame/Reload/Abyss_inter", typeof(Texture2D));

        StyleEcritureMunitions = new GUIStyle();
        StyleEcritureMunitions.alignment = TextAnchor.MiddleCenter;
        StyleEcritureMunitions.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
        StyleEcritureMunitions.normal.textColor = Color.white;
    }

    void ChargementCondensation()
    {
        condensation = new GUIScript[ModelesCondensation.Length];
        for (int i = 0; i < ModelesCondensation.Length; i++)
        {
            GameObject tg_obj = Instantiate(ModelesCondensation[i]) as GameObject;
            // Centres the GUITexture and stretches it over the whole screen.
            tg_obj.guiTexture.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
            condensation[i] = tg_obj.GetComponent<GUIScript>();
        }
    }

    void InitAnimation()
    {
        animatedModel.animation.wrapMode = WrapMode.Loop;

        

        // Clip names follow Fps_<state>_<typeAnim>, so every weapon animation type needs Run,
        // Walk, Idle, Shoot and Reload clips.
        animatedModel.animation["Fps_Run_" + ScriptArme.typeAnim.ToString()].wrapMode = WrapMode.Loop;
        animatedModel.animation["Fps_Run_" + ScriptArme.typeAnim.ToString()].speed = 1;

        animatedModel.animation["Fps_Walk_" + ScriptArme.typeAnim.ToString()].wrapMode = WrapMode.Loop;
        animatedModel.animation["Fps_Walk_" + ScriptArme.typeAnim.ToString()].speed = 1;

        animatedModel.animation["Fps_Idle_" + ScriptArme.typeAnim.ToString()].wrapMode = WrapMode.Loop;
        animatedModel.animation["Fps_Idle_" + ScriptArme.typeAnim.ToString()].speed = 1;

        // Double and Stock shoot clips play at twice the speed.
        if (ScriptArme.typeAnim == ScriptArmes.TypeAnimArme.Double || ScriptArme.typeAnim == ScriptArmes.TypeAnimArme.Stock)
            animatedModel.animation["Fps_Shoot_" + ScriptArme.typeAnim.ToString()].speed = 2;
        else
            animatedModel.animation["Fps_Shoot_" + ScriptArme.typeAnim.ToString()].speed = 1;

        animatedModel.animation["Fps_Reload_" + ScriptArme.typeAnim.ToString()].wrapMode = WrapMode.Loop;

		// Starts with no clip playing; UpdateAnim cross-fades to the right one on the first frame.
		animatedModel.animation.Stop();
    }

    /// <summary>
    /// Picks one clip per frame in priority order: dead, reloading, continuous fire, sprint,
    /// walking above 0.1 units per second, idle.
    /// </summary>
    void UpdateAnim()
    {
        //Mort
        if (Dead)
        {
            animatedModel.animation.Stop();
            return;
        }

        if (recharger)
        {
            // Past two thirds of the reload clip, the left-hand loader shown by Recharger for Fluo
            // weapons is hidden again.
            if (animatedModel.animation["Fps_Reload_" + ScriptArme.typeAnim.ToString()].time >= animatedModel.animation["Fps_Reload_" + ScriptArme.typeAnim.ToString()].length * 0.66f){
                //changer le chargeur.
                ShowHideItem(WeaponsLeft,"loader",false);
            }

			// The reload clip is set to loop, so its time keeps running past its length. The
			// reload completes the first frame it reaches the length. A hit stops every clip, so
			// the reload starts over once the player is back.
			animatedModel.animation.CrossFade("Fps_Reload_" + ScriptArme.typeAnim.ToString());
			if (animatedModel.animation["Fps_Reload_" + ScriptArme.typeAnim.ToString()].time >=  animatedModel.animation["Fps_Reload_" + ScriptArme.typeAnim.ToString()].length)
			{
                // Clears recharger, so from the next frame UpdateAnim falls through to the other
                // states.
                ActionRechargement();
			}
        }else if (TirContinue)
        {
            animatedModel.animation.CrossFade("Fps_Shoot_" + ScriptArme.typeAnim.ToString());
            // The loop mode is set on every frame of firing, so the shoot clip keeps cycling as
            // long as TirContinue holds.
            animatedModel.animation["Fps_Shoot_" + ScriptArme.typeAnim.ToString()].wrapMode = WrapMode.Loop;
        }else if (ModeCourse)
        {
            animatedModel.animation.CrossFade("Fps_Run_" + ScriptArme.typeAnim.ToString());
        }else if (Charac.velocity.magnitude > 0.1f)
        {
            animatedModel.animation.CrossFade("Fps_Walk_" + ScriptArme.typeAnim.ToString());
        }else
        {
            animatedModel.animation.CrossFade("Fps_Idle_" + ScriptArme.typeAnim.ToString());
        }
    }

	void Update () {
        // Mutes all audio by turning off the listener when sound is off in the options.
        this.audioList.enabled = MainScript.gameData.options.sonOn;

        // Flips the blink phase once per vitesseClignotement seconds; at 1 the buttons show for
        // one second and hide for the next.
        if((lastClignotement+vitesseClignotement)<=Time.fixedTime){
            visible = !visible;
            lastClignotement = Time.fixedTime;
        }

        if (!Dead)
        {
            TouchFPS();
            AideVisee();
        }

        // Shows the reload prompt at or below 20% of the magazine; with 30 rounds it appears from
        // 6 rounds down.
        if (NombreBalles <= ScriptArme.MunitionsMax * 0.2f)
        {
            reloadMessage.SetTexte("Reload");
        }else{
            reloadMessage.Stop();
        }

        // Runs every frame, even when input was skipped, so a dead player is respawned on time.
        UpdateDeath();

        GestionCondensation();

        UpdateAnim();

        UpdateFocale();

        UpdateSons();
	}

    void GestionCondensation()
    {
        // The first overlay shows as soon as sprinting starts, the second after more than 1 s and
        // the third after more than 2 s; stopping hides all three.
        if (ModeCourse)
        {
            condensation[0].Afficher = true;

            if (Time.fixedTime - dateDebutCourse > 1)
                    condensation[1].Afficher = true;
            

            if (Time.fixedTime - dateDebutCourse > 2)
                    condensation[2].Afficher = true;
            
        }
        else
        {
            condensation[0].Afficher = false;

            condensation[1].Afficher = false;


            condensation[2].Afficher = false;
        }
    }
	
    void OnGUI()
    {
        // Nothing is drawn, and the reload button cannot be pressed, while the game is paused.
        if (!MainScript.modePause)
        {
            ShowLabel();

            Color tempColor = GUI.color;
			// Crosshair side in pixels shrinks as the total precision grows. On 1920x1080 it is
			// 192 - 81 * sum, so a sum of 0.9 gives about 119 px.
			float cross_size = Screen.width*0.1f - Screen.height * 0.075f * (this.ModificateurPrecision + this.ScriptArme.Precision + this.ScriptBille.precision + this.ModificateurPrecisionMouvement);

			if(cibleLock){
				GUI.Label(new Rect(positionViseur.x * Screen.width - cross_size / 2f, positionViseur.y * Screen.height - cross_size / 2f, cross_size, cross_size), string.Empty, StyleViseurLock);
			}else{
				GUI.Label(new Rect(positionViseur.x * Screen.width - cross_size / 2f, positionViseur.y * Screen.height - cross_size / 2f, cross_size, cross_size), string.Empty, StyleViseur);
			}

            // Reload button drawn with the current ball's background.
            if (GUI.Button(rechargerRect, string.Empty, StyleFondMunitions))
            {
                Recharger();
            }

            GUI.Label(new Rect(Screen.width *0.8f, Screen.height * 0.04f, Screen.width * 0.19f, Screen.height * 0.065f),
                (NombreBalles + " / " + ScriptArme.MunitionsMax), StyleEcritureMunitions);

            // A button is drawn when it is not blinking or when the blink is in its visible phase,
            // and only if its show flag is set.
            if (!ClignotementAim || (ClignotementAim && visible))
            {
                if (showAim)
                {
                    GUI.Label(AimRect, string.Empty, StyleAim);
                }
            }

            if (ModeAim)
            {
                // Grey-tinted vignette whose alpha follows alphaAim; GUI.color is restored so
                // later widgets are untouched.
                GUI.color = new Color(0.5f, 0.5f, 0.5f, alphaAim);
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, StyleFondAim);

                GUI.color = tempColor;
            }

            if (!ClignotementTir || (ClignotementTir && visible))
            {
                if (showTir)
                {
                    GUI.Label(ShootRect, string.Empty, StyleShoot);
                }
            }

            if (!ClignotementAccroupi || (ClignotementAccroupi && visible))
            {
                if (showAccroupi)
                {
                    GUI.Label(AccroupiRect, string.Empty, StyleCrouch);
                }
            }

            if (!ClignotementSprint || (ClignotementSprint && visible))
            {
                if (showSprint)
                {
                    GUI.Label(CourirRect, string.Empty, StyleCourir);
                }
            }

            // While dead, a blue-tinted paint overlay covers the screen.
            if (Dead)
            {
                GUI.color = Color.blue;
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, StylePeintureTouche);
                GUI.color = tempColor;
            }
        }
    }

    void TouchFPS()
    {
        // Tir is rebuilt from this frame's touches; if nothing sets it, TirContinue is cleared at
        // the end of the method.
        Tir = false;
        bool Deraper = false;
        bool run = false;

        if (!DialogueActing)
        {
            // ---- DEBUT EDITEUR ----

            if (Application.isEditor)
            {
                // In the editor, holding Fire1 fires continuously; GestionTir still applies the
                // fire rate.
                if (Input.GetButton("Fire1") && !recharger)
                {
                    TirContinue = true;
                    Tir = true;
                    GestionTir();
                }

                if (Input.GetButtonDown("Fire2"))
                {
                    if (!ClignotementAim || (ClignotementAim && visible))
                    {
                        if (showAim)
                        {
                            Aim();
                        }
                    }
                }

                if (Input.GetKey(KeyCode.A))
                {
                    run = true;
                }

                if (Input.GetKeyDown(KeyCode.E))
                {
                    // Crouch toggles only when the height has fully settled, at full height or
                    // exactly half, so it cannot flip in the middle of standing up.
                    if (((!ModeAccroupi && Charac.height == Height) || (ModeAccroupi && Charac.height == Height / 2)))
                    {
                        ModeAccroupi = !ModeAccroupi;
                        if (ModeAccroupi)
                        {
                            if (ModeCourse)
                            {
                                // ModeAccroupi is already true here, so Courir returns without
                                // change; Accroupir is what drops the sprint modifier.
                                Courir(false);
                                Deraper = true;
                            }
                            Accroupir();
                        }
                        else
                            Selever();
                    }
                }

            if(Input.GetKeyDown(KeyCode.R)){
					Recharger();
				}
            }

            // ---- FIN EDITEUR ----

            float magnitude = 0;
            if (Comp != null && Comp.myJoystick != null)
            {
                // Stick distance from centre; the penalty is a tenth of it, so 0.5 gives -0.05
                // precision.
                magnitude = Vector2.Distance(Vector2.zero, Comp.myJoystick.position);
            }

            if (magnitude > 0)
            {
                ModificateurPrecisionMouvement = -magnitude / 10f;
            }
            else
            {
                ModificateurPrecisionMouvement = 0;
            }
            // Counted in a local and copied into the field once every touch has been seen.
            int Fingers = 0;
            Mouvement = Vector2.zero;
            foreach (Touch touch in Input.touches)
            {
                // Ended or cancelled touches count for nothing, not even for the finger count.
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    Fingers++;

                    if (IsIn(touch.position, AccroupiRect) && touch.phase == TouchPhase.Began)
                    {
                        // Crouching down needs only full height; standing up also needs the button
                        // shown and in its visible phase.
                        if (((!ModeAccroupi) && Charac.height == Height || ModeAccroupi && ((Charac.height == Height / 2.0f) &&
                                (!ClignotementAccroupi || (ClignotementAccroupi && visible)) && showAccroupi)))
                        {
                            ModeAccroupi = !ModeAccroupi;
                            if (ModeAccroupi)
                            {
                                if (ModeCourse)
                                {
                                    Courir(false);
                                    Deraper = true;
                                }
                                Accroupir();
                            }
                            else
                                Selever();
                        }
                    }
                    else if (IsIn(touch.position, CourirRect) && Comp.myJoystick.lastFingerId != touch.fingerId && showSprint)
                    {
                        run = true;
                    }
                    else
                    {
                        if (IsIn(touch.position, AimRect) && touch.phase == TouchPhase.Began)
                        {
                            if (!ClignotementAim || (ClignotementAim && visible))
                            {
                                if (showAim)
                                {
                                    Aim();
                                    // An aim tap does nothing more that frame: no reload, no
                                    // firing and no look movement.
                                    continue;
                                }
                            }
                        }

                        if (IsIn(touch.position, rechargerRect) && touch.phase == TouchPhase.Began)
                        {
                            Recharger();
                        }
                        else if (!IsIn(touch.position, Comp.myJoystick.touchZone) && Comp.myJoystick.lastFingerId != touch.fingerId)
                        {
                            if (!recharger)
                            {
                                if (IsIn(touch.position, ShootRect) && touch.phase == TouchPhase.Began)
                                {
                                    TirContinue = true;
                                }
                                Tir = true;
                            }

                            if (TirContinue)
                                GestionTir();

                            Mouvement = touch.deltaPosition;
                        }
                    }
                }
            }
            this.Fingers = Fingers;
        }else{
            Mouvement = Vector2.zero;
        }

        // Called every frame, so sprint ends as soon as no input asks for it.
        Courir(run);

        if (!Tir)
            TirContinue = false;

        // Restores the standing height a little each frame after Selever.
        if (!ModeAccroupi)
            Lever();

        // Hands this frame's look delta and stance to MouseLookTactil, which moves the character.
        Comp.DeplacementDoigt = Mouvement;
        Comp.Run = ModeCourse;
        Comp.Accroupi = ModeAccroupi;
        Comp.Deraper = Deraper; 

    }


    void OnTriggerEnter(Collider other){
        if (other != null)
        {
            if (other.transform.tag != null)
            {
                if (other.transform.tag == "SonMarche")
                {
                    // The trigger's name picks the footstep surface, and unknown names fall back
                    // to concrete.
                    switch (other.name)
                    {
                        case "Terre":
                            sonMarche = sonTerre;
                            break;
                        case "Bois":
                            sonMarche = sonBois;
                            break;
                        case "Beton":
                            sonMarche = sonBeton;
                            break;
                        default:
                            sonMarche = sonBeton;
                            break;
                    }
                }
                if(other.transform.tag == "Flag")
                {
                    // Picking up a flag shows a message, tells the match script and removes the
                    // flag object.
                    prompteur.SetTexte("Drapeau ramasse !");
                    MainScript.GetFlag();
                    Destroy(other.gameObject);
                }
            }
        }
    }

    bool IsIn(Vector2 Curseur, Rect Zone)
    {
        // Touch Y counts up from the bottom and GUI Y down from the top; on a 1080 px screen a
        // touch at y 100 becomes 980. Edges are excluded by the strict comparisons.
        Curseur.y = Screen.height-Curseur.y;
        if (Curseur.x > Zone.xMin && Curseur.x < Zone.xMax &&
            Curseur.y > Zone.yMin && Curseur.y < Zone.yMax)
            return true;

        return false;
    }

    #region Gestion Armes & Tir

    /*****
     * Création des armes et des projectiles
     * au lancemment de la partie
     ******/

    public void ChargerArme(ArmeData data)
    {
        // Enables only the child whose name matches the model under each hand and disables the
        // rest; if no right-hand child matches, Arme keeps its earlier value.
        dataArme = data;
        foreach(Transform child in WeaponsRight)
        {
            if (child.name == data.Model)
            {
                Arme = child;
                ChangeGameObject(child, true);
            }
            else
                ChangeGameObject(child, false);
        }

        Transform armeGauche = null;
        foreach(Transform child in WeaponsLeft)
        {
            if (child.name == data.Model)
            {
                armeGauche = child;
                ChangeGameObject(child, true);
            }
            else
                ChangeGameObject(child, false);
        }

        Canon = Arme.FindChild("Canon");
        ScriptArme = Arme.GetComponent<ScriptArmes>();
        // Copies fire rate, magazine size and precision onto the weapon component, which
        // GestionTir and OnGUI read.
        ScriptArme.Cadence = data.CadenceTir;
        ScriptArme.MunitionsMax = data.Contenance;
        ScriptArme.Precision = data.Precision;

        // Only two-barrel types get a secondary barrel, and only when a matching left-hand model
        // exists.
        if(ScriptArme.typeAnim == ScriptArmes.TypeAnimArme.Double || ScriptArme.typeAnim == ScriptArmes.TypeAnimArme.Lapin){
            if(armeGauche!=null){
                CanonSecondaire = armeGauche.FindChild("Canon");
            }
        }
    }

    void ShowHideItem(Transform weaponPosition, string weaponName,bool value){
        // Looks at direct children only, not deeper descendants.
        foreach(Transform child in weaponPosition)
        {
            if (child.name == weaponName)
            {
                child.gameObject.active = value;
            }
        }
    }

    /// <summary>
    /// Sets the state on the item and on every descendant, recursively.
    /// </summary>
    void ChangeGameObject(Transform item, bool etat)
    {
        item.gameObject.active = etat;
        foreach(Transform child in item)
        {
            child.gameObject.active = etat;
            ChangeGameObject(child, etat);
        }
    }

    public void ChangerBilles(BilleData data, bool tirInit = false)
    {
        dataBilles = data;
        // Loads the ball prefab by model name; the precision is written on the loaded prefab's
        // component, not on an instance.
        Projectile = ((GameObject)Resources.Load("Billes/" + data.Model)).transform;
        ScriptBille = Projectile.GetComponent<ScriptBille>();
        ScriptBille.precision = data.Precision;

        // The save entry for the ball is what each shot decrements and what ActionRechargement
        // checks.
        MainScript.equipedBilles = MainScript.gameData.GetBilleSaveByName(data.Nom);
        StyleFondMunitions.normal.background = (Texture2D)Resources.Load("HUD/InGame/Reload/" + dataBilles.Model+"_inter");

        i_decalType.i_material = (Material)Resources.Load("Billes/Impacts/SplatImpact_" + data.Model);
        i_blood.i_material = (Material)Resources.Load("Billes/Impacts/SplatImpact_" + data.Model);

        ParticleAnimator tg_animParticle = EclaboussureModel.GetComponent<ParticleAnimator>();
        Color[] tabColors = tg_animParticle.colorAnimation;
        // Every key of the splash colour animation takes the splat material's _TintColor, so later
        // splashes match the ball.
        Color color = i_decalType.i_material.GetColor("_TintColor");
        for(int i=0;i<tg_animParticle.colorAnimation.Length;i++){
            tabColors [i] = color;
        }
        tg_animParticle.colorAnimation = tabColors;

        if (tirInit)
        {
            // An optional marking shot through the crosshair that uses no ammo and has no effect
            // on bots.
            TirPreliminaire(this.Canon);
        }
    }

    public void GestionTir()
    {
        //Si on peut tirer assez vite compte tenu de la cadence
        if (DateDernierTir + ScriptArme.Cadence <= Time.fixedTime)
        {
            //S'il n'y a plus de munitions
            if (NombreBalles <= 0)
            {
                Recharger();
            }
            else
            {
                //S'il s'agit d'un pistolet à deux cannons
                if(ScriptArme.typeAnim == ScriptArmes.TypeAnimArme.Double || ScriptArme.typeAnim == ScriptArmes.TypeAnimArme.Lapin){
                    //On change de cannon en fonction du dernier cannon utilisé
                    if(LastTireur==1){
                        Tirer(CanonSecondaire);
                        LastTireur = 2;
                    }else{
                        Tirer(Canon);
                        LastTireur = 1;
                    }
                }else{
                    //TIR NORMAL
                    Tirer(this.Canon);
                    LastTireur = 1;
                }
            }
        }
    }

    private void Tirer(Transform _canon)
    {
        // Outside a running match or during dialogue nothing fires and no ammo is used, and
        // DateDernierTir stays unchanged.
        if (this.MainScript.partieLancee && !DialogueActing)
        {
            Arme.audio.PlayOneShot(sonTir);

            GameObject tg_eclaboussure = (GameObject)Instantiate(EclaboussureModel, _canon.position, _canon.rotation);
            tg_eclaboussure.transform.parent = Arme.transform;

            // Total precision is floored at 0.1, which caps the spread at plus or minus 5 degrees
            // per axis; a total of 1 gives 0.5 degrees and 0.25 gives 2.
            float precisionGlobale = Mathf.Max(0.1f, ModificateurPrecision + ScriptArme.Precision + this.ScriptBille.precision + ModificateurPrecisionMouvement);


            Ray ray = cam.ViewportPointToRay(new Vector3(positionViseur.x, 1 - positionViseur.y, 0));
            // axe1 is horizontal and perpendicular to the aim and axe2 is perpendicular to both,
            // so the two random rotations jitter the shot sideways and up or down.
            Vector3 axe1 = Vector3.Cross(ray.direction, new Vector3(0, 1, 0));
            Vector3 axe2 = Vector3.Cross(ray.direction, axe1);
            float angle1 = UnityEngine.Random.Range(-0.5f / precisionGlobale, 0.5f / precisionGlobale);
            Quaternion rot1 = Quaternion.AngleAxis(angle1, axe2);
            float angle2 = UnityEngine.Random.Range(-0.5f / precisionGlobale, 0.5f / precisionGlobale);
            Quaternion rot2 = Quaternion.AngleAxis(angle2, axe1);


            Vector3 direction = rot1 * rot2 * ray.direction;
            RaycastHit hit;
            int layerMask = 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("MainBot") | 1 << LayerMask.NameToLayer("Shoot") | 1 << LayerMask.NameToLayer("Niveau1");

            //On tire
            Transform tg_Hit = null;

            if (Physics.Raycast(new Ray(ray.origin, direction), out hit, 999, layerMask)){
                // Tags and layers are tested on the hit's root. Hitting something that shares this
                // player's tag plays the impact sound and nothing else.
                tg_Hit = hit.transform.root;
                AudioSource.PlayClipAtPoint(sonImpact, hit.point);
                //Si on touche un bot
                if (tg_Hit.tag != tag)
                {
                    if (tg_Hit.gameObject.layer == LayerMask.NameToLayer("MainBot"))
                    {

						prompteur.SetTexte("Hit");
                        // Bots are told who hit them; on HD a paint decal is also laid on their
                        // child mesh named default.
                        tg_Hit.GetComponent<Bots>().Toucher(transform);
                        //utilisation de la skin pour temoins de tirs

                        if (GameData.GetInstance().isHD)
                        {
                            SkinnedMeshRenderer Skin = tg_Hit.FindChild("default").GetComponent<SkinnedMeshRenderer>();
                            SkinDecal(hit,Skin.gameObject);
                        }
                    }
                    else
                    {
                        if (GameData.GetInstance().isHD)
                        {
                            Mesh _mesh = DecalCreator.CreateDecalMesh(i_decalType, hit.point, -hit.normal, hit.transform.gameObject);
                            DecalCreator.CreateDynamicDecal(_mesh, hit.transform.gameObject, i_decalType);
                        }
                    }
                }
            }
            // Ammo, stock and the shot counter drop on every shot, whether or not the ray hits
            // anything.
            NombreBalles--;
            nombreBallesTirees++;
            MainScript.equipedBilles.Quantite--;

            DateDernierTir = Time.fixedTime;
        }
    }

    private void TirPreliminaire(Transform _canon)
    {

        // Only on HD: an exact ray through the crosshair, with no spread, no sound and no ammo,
        // that only leaves decals.
        if (GameData.GetInstance().isHD)
        {
            Ray ray = cam.ViewportPointToRay(new Vector3(positionViseur.x, 1 - positionViseur.y, 0));

            RaycastHit hit;

            int layerMask = 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("MainBot") | 1 << LayerMask.NameToLayer("Shoot") | 1 << LayerMask.NameToLayer("Niveau1");
            Transform tg_Hit = null;
            if (Physics.Raycast(new Ray(ray.origin, ray.direction), out hit, 999, layerMask))
            {
                tg_Hit = hit.transform.root;
                //Si on touche un bot
                if (tg_Hit.tag != tag)
                {
                    if (tg_Hit.gameObject.layer == LayerMask.NameToLayer("MainBot"))
                    {
                        SkinnedMeshRenderer Skin = tg_Hit.FindChild("default").GetComponent<SkinnedMeshRenderer>();
                        SkinDecal(hit,Skin.gameObject);
                    }
                    else
                    {
                        Mesh _mesh = DecalCreator.CreateDecalMesh(i_decalType, hit.point, -hit.normal, hit.transform.gameObject);
                        DecalCreator.CreateDynamicDecal(_mesh, hit.transform.gameObject, i_decalType);
                    }
                }
            }
        }
    }

    private void SkinDecal(RaycastHit hit,GameObject objWithSkin)
    {
        // Skinned hits use the blood decal type so the mark follows the mesh.
        Mesh _mesh = DecalCreator.CreateDecalMesh(i_blood, hit.point, -hit.normal, objWithSkin, Vector3.zero);
        DecalCreator.CreateDynamicSkinnedDecal(_mesh, objWithSkin, i_blood, null);
    }

    #endregion

    #region Déplacement Joueur

    private void Accroupir()
    {
        // Only from full height. Callers have already set ModeAccroupi, so the sprint modifier is
        // removed here rather than by Courir.
        if (Charac.height == Height)
        {
			Charac.height = Height / 2.0f;
            if (ModeCourse)
                ModificateurPrecision -= PrecisionCourse;
            ModeCourse = false;
            ModificateurPrecision += PrecisionAccroupi;
			StyleCrouch.normal.background = coucherTexture;
        }
    }

    private void Selever()
    {
        // Removes the crouch bonus at once; the height itself is restored gradually by Lever.
        ModificateurPrecision -= PrecisionAccroupi;
        ModeAccroupi = false;
		StyleCrouch.normal.background = leverTexture;
    }

    private void Lever()
    {
        if (Charac.height < Height-0.1f)
		{
			// Eases toward full height at a rate of 8 per second. With height 1 of 2 and a 0.016 s
			// frame, it reaches about 1.128 and lifts the body by about 0.071.
			float newHeight = Mathf.Lerp(Charac.height, Height, Time.deltaTime * 8);
			float deplacement = newHeight - Charac.height;
			transform.Translate(new Vector3(0, deplacement/1.8f, 0));
			Charac.height = newHeight;
        }
        else
        {
            // Within 0.1 of full height it snaps exactly, so the equality checks in TouchFPS
            // succeed.
            Charac.height = Height;
        }
    }

    private void Courir(bool Oui)
    {
        // Ignored while crouched, aiming or reloading. The modifier changes only on a real state
        // change, so it is added once per sprint.
        if (!ModeAccroupi && !ModeAim && !recharger)
        {
            if (ModeCourse != Oui)
            {
                ModeCourse = Oui;
                if (Oui)
                {
                    ModificateurPrecision += PrecisionCourse;
                    dateDebutCourse = Time.fixedTime;
                }
                else
                    ModificateurPrecision -= PrecisionCourse;
            }
        }
    }

    private void Aim()
    {
        if (!recharger)
        {
            if (ModeAim)
            {
                ModeAim = false;
                ModificateurPrecision -= PrecisionAim;
                // Leaving aim targets 50 degrees, not the initial 60.
                destinationFocale = 50;
                destinationAlphaAim = 0;
            }
            else
            {
                ModeAim = true;
                ModificateurPrecision += PrecisionAim;
                destinationFocale = focaleAim;
                destinationAlphaAim = 0.8f;
            }

            Comp.Aim = ModeAim;
        }
    }
    #endregion


    #region Focale, Rechargement & Mort
    void UpdateFocale()
    {
        // The weapon camera follows the same target, capped at 40 degrees.
        cam.camera.fov = Mathf.SmoothDamp(cam.camera.fov, destinationFocale, ref focaleVelocity, dureeChangementFocale);
        camArme.camera.fov = Mathf.SmoothDamp(camArme.camera.fov, Mathf.Clamp(destinationFocale, 0, 40), ref focaleArmeVelocity, dureeChangementFocale);
        alphaAim = Mathf.Lerp(alphaAim, destinationAlphaAim, Time.deltaTime * vitesseAlphaAIM);
    }

    void Recharger()
    {
		// Plays right away, so UpdateAnim can then time the reload against the same clip.
		animatedModel.animation.CrossFade("Fps_Reload_" + ScriptArme.typeAnim.ToString());
        Arme.audio.PlayOneShot(sonRecharger);
        recharger = true;

        if(ScriptArme.typeAnim == ScriptArmes.TypeAnimArme.Fluo){ //cas de l'arme avec une anim de chargeur
            ShowHideItem(WeaponsLeft,"loader",true);
        }
    }

    public void ActionRechargement(){
        // When a ball's stock is used up the Abyss ball is equipped, and its magazine always fills
        // completely.
        if (MainScript.equipedBilles.Quantite <= 0 && !MainScript.equipedBilles.Nom.Contains("Abyss"))
        {
            prompteur.SetTexte("Plus de billes " + MainScript.equipedBilles.Nom);
            ChangerBilles(MainScript.gameData.GetBilleDataByName("Abyss"));
        }
        
        if(!MainScript.equipedBilles.Nom.Contains("Abyss"))
			NombreBalles = Mathf.Min(ScriptArme.MunitionsMax, MainScript.equipedBilles.Quantite);
        else
            NombreBalles = ScriptArme.MunitionsMax;
         
        recharger = false;
    }

    public void Toucher(Transform Tireur)
    {
        // Sounds stop even when the player is already dead.
        StopAllSounds();
        if (!Dead)
        {
            NombreDeFoisTouche++;
            dateMort = Time.fixedTime;
            Debug.Log(gameObject.name + " touché par " + Tireur.name);
            // Aim, crouch and sprint are left through their own paths so the precision modifiers
            // come back out.
            if (ModeAim)
                Aim();

            if (ModeAccroupi)
                Selever();
            if (ModeCourse)
                ModificateurPrecision -= PrecisionCourse;
            ModeCourse = false;
            Dead = true;
            Comp.dead = true;
            // The match is told only once the hit count reaches nombreVies; earlier hits just
            // respawn the player.
            if(NombreDeFoisTouche>=nombreVies){
                MainScript.PersoTouche(transform.tag,false,true);
            }
        }
    }

    void UpdateDeath()
    {
        // Two seconds after the last hit the player goes back to the spawn pose and input resumes.
        if (Dead && Time.fixedTime - dateMort > 2)
        {
            transform.position = startPosition;
            transform.rotation = startQuaternion;
            Dead = false;
            Comp.dead = false;
        }
    }
    #endregion

    //Fonction appelée par la GestionScene pour détruire le joueur
    public void Detruire()
    {
        Comp.Detruire();
		// Removes the hands root, the parent of the animated model, and the overlays, which are
		// separate objects that would otherwise remain.
		Destroy(animatedModel.transform.parent.gameObject);
        for (int i = 0; i < condensation.Length; i++)
            Destroy(condensation[i].gameObject);
		Destroy(this.gameObject);
    }

    void AideVisee()
    {
        int layerMask = 1 << LayerMask.NameToLayer("MainBot");
        bool OnVise = false;
        RaycastHit hit;

        Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        // A sphere from the screen centre, on the bot layer only, finds a candidate target.
        if (Physics.SphereCast(ray, rayonSphere, out hit, 999, layerMask))
        {
            Bots Bot = hit.transform.root.GetComponent<Bots>();

            // Only a living bot whose root tag differs from this player's counts.
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer("MainBot") 
                && hit.transform.root.gameObject.tag != transform.tag && Bot != null && !Bot.Dead)
            {
                

                Transform tg_Hit = hit.transform;

                layerMask = 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Ground") 
                    | 1 << LayerMask.NameToLayer("Niveau1") | 1 << LayerMask.NameToLayer("Shoot");
                // Pulls only when nothing on the blocking layers lies between the camera and the
                // bot's head.
                if (!Physics.Linecast(ray.origin, tg_Hit.root.GetComponent<Bots>().Tete.transform.position, out hit, layerMask))
                {
                    Vector3 posViewPort = cam.WorldToViewportPoint(tg_Hit.root.GetComponent<Bots>().Tete.transform.position);
                    Vector2 targetPos = new Vector2(posViewPort.x,1-posViewPort.y);

                    // Within 0.001 of the head OnVise stays false, so the crosshair eases back
                    // toward the centre and the lock sprite drops that frame.
                    if (Vector2.Distance(targetPos, positionViseur) > 0.001f)
                    {
                        positionViseur = Vector2.Lerp(positionViseur, targetPos, Time.deltaTime * vitesseAideVisee);
                        OnVise = true;
                    }
                }
            }
        }
        if (!OnVise)
        {
            // With no target the crosshair drifts back to the screen centre at a rate of 1 per
            // second.
            positionViseur = Vector2.Lerp(positionViseur, new Vector2(0.5f, 0.5f), Time.deltaTime);
        }

        cibleLock = OnVise;
    }

    public void ShakeEcranTir(){
        // At most one change per tempEntreShakes seconds; it shakes during continuous fire and
        // otherwise resets the camera.
        if (tempEntreShakes + dateDernierShake <= Time.fixedTime)
        {
            if (TirContinue)
            {
                float deltaShake = UnityEngine.Random.Range(-this.decalageShakeCam, this.decalageShakeCam);
                cam.transform.localPosition = baseCamPosition + new Vector3(0, deltaShake, 0);
            }
            else
            {
                cam.transform.localPosition = baseCamPosition;
            }
            
            dateDernierShake = Time.fixedTime;
        }
    }

    public void ShowLabel()
    {
        // Draws a behaviour icon over each team-2 bot that is inside the view and in front of the
        // camera.
        foreach (GameObject bot in MainScript.joueursTeam2)
        {
            Vector3 onScreenVector = cam.WorldToScreenPoint(bot.transform.position);
            Vector3 viewVector = cam.WorldToViewportPoint(bot.transform.position);

            if (viewVector.x > 0 && viewVector.x < 1 && viewVector.y > 0 && viewVector.y < 1 && viewVector.z > 0)
            {
                Bots tg_bot = bot.GetComponent<Bots>();

                Texture2D icone = null;
                if (tg_bot.botComportement.Type == Comportement.TypeComportement.Agressif)
                {
                    icone = agressif;
                }
                else if (tg_bot.botComportement.Type == Comportement.TypeComportement.Defensif)
                {
                    icone = defensif;
                }
                else
                {
                    icone = equilibre;
                }
                float distance = Vector3.Distance(bot.transform.position, this.transform.position);
                // Icon size is 250 / distance, clamped between 10 and 50 px, so 10 m gives 25 px
                // and 50 m gives 10 px; it is lifted 1000 / distance px above the bot.
                float size = Mathf.Clamp(25 / (distance / 10), 10, 50);
                float height = 100 / (distance / 10);

                if (tg_bot.Dead)
                {
                    // Dead bots show the out icon instead of their behaviour icon.
                    GUI.Label(new Rect(onScreenVector.x - (size / 2), Screen.height - (onScreenVector.y + height), size, size), string.Empty, guiOut);
                }
                else { 
                    
                    GUI.Label(new Rect(onScreenVector.x - (size / 2), Screen.height - (onScreenVector.y + height), size, size), icone);
                }
            }
        }
    }

    void UpdateSons()
    {
        // When still, the source is muted rather than stopped.
        if (Mathf.Abs(Charac.velocity.x + Charac.velocity.z) > 0)
        {
            if (Comp.Run)
            {
                // Sprinting plays the running clip, and walking plays the current surface clip.
                audio.clip = sonCourse;
            }
            else
            {
                audio.clip = sonMarche;
            }
            audio.mute = false;
            if (!audio.isPlaying)
                audio.Play();
        }
        else
            audio.mute = true;
    }

    public void StopAllSounds()
    {
        audio.Stop();
        Arme.audio.Stop();
    }

}
