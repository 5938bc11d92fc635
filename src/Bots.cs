/*
 * Drives a team-tagged AI soldier that moves on a NavMeshAgent, hunts the nearest visible enemy,
 * fires randomized hitscan shots and moves between cover points. Init must run before the first
 * Update, because Update, LateUpdate and the helpers read the MainScript, navAgent and enemy list
 * that Init sets. Each frame, Update runs the decision logic, then the animation state machine,
 * then the nearby-enemy check. LateUpdate then turns the head toward the target that the decision
 * step left in CibleActuelle and fires at it. Flags such as Couvert, ModePoursuite, AttenteAction,
 * Tir and rechargement carry state between these steps, and cover points are handed back to other
 * bots through their Occupe flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bots : MonoBehaviour {
  public float speed = 5.0f;
  public float rotationSpeed = 1.0f;
  /// <summary>
  /// Agent speed applied every frame while the bot is dead and walking off the field; it replaces
  /// the normal speed.
  /// </summary>
  public float outSpeed;
  private Transform tr;
  public Transform TerrainCollider;
  public int NumeroBot;
  public string Nom;
  public Transform Tete;
  public Transform RibCage;
  public Transform Arme;
  public Transform Projectile;
  public Vector3 destination;
  public Transform startPosition;
  private Transform startDestination;
  public DecalType i_decalType;
  public DecalType i_blood;
  public AudioClip sonTir;
  public AudioClip sonImpact;
  public AudioClip sonRechargement;
  public AudioClip sonTerre;
  public AudioClip sonBeton;
  public AudioClip sonBois;
  private AudioClip sonMarche;



  public float VitesseProjectile = 30.0f;
  public float PrecisionBot = 1.0f;

  /// <summary>
  /// Match controller set by Init; it supplies the team lists, game mode, tuning parameters and
  /// score reporting.
  /// </summary>
  private MainScriptPartie MainScript;
  private Transform Canon;
  private ScriptArmes ScriptArme;
  private float ModificateurPrecision;
  private float DateDernierTir;
  /// <summary>
  /// Rounds left in the magazine. It is refilled to ScriptArme.MunitionsMax on a weapon change and
  /// when the reload animation ends.
  /// </summary>
  private int NombreBalles;
  public float TimerActions = 3.0f;
  /// <summary>
  /// Starting at -10 lets the first action happen at once: with TimerActions at 3, -10 + 3 is
  /// already below Time.fixedTime at game start.
  /// </summary>
  private float DateDerniereAction = -10.0f;
  /// <summary>
  /// True while the bot is idle and waiting for SelectAction to pick its next move; false while a
  /// move or a cover shot is under way.
  /// </summary>
  private bool AttenteAction = true;
  /// <summary>
  /// Current enemy transform. ChercherCible picks it again at most every half second, and
  /// LateUpdate clears it when it leaves the firing arc.
  /// </summary>
  public Transform CibleActuelle;
  private GameObject[] Couverts;

  public bool Dead;
  public float DeadTime;
  /// <summary>
  /// True once the bot has reached its chosen cover point. This turns the bot to face along the
  /// cover and enables shooting from cover.
  /// </summary>
  public bool Couvert;
  public ScriptCouvert CouvertCible;
  public bool ModePoursuite;
  private bool Deraper;
  public float TempsEntreDeuxDerapage = 2;
  private float facteurVitesseDerapage = 3;
  private bool TirAlentours;
  public bool BotAmi;
  private float HeureChangementAngle;
  private Vector3 DirectionRegard;

  private enum AngleTir { Aucun, Haut, Droite, Gauche };
  /// <summary>
  /// Side the bot leans out of cover to shoot from; Aucun means it is not shooting from cover.
  /// </summary>
  private AngleTir Tir;
  private float angleDeviation;
  /// <summary>
  /// Signed turn amount, used as the hold time of Tourner_Droite when positive or Tourner_Gauche
  /// when negative; LateUpdate eases it back toward zero.
  /// </summary>
  public float angleRegardDG;
  public float angleRegardHB;

  /// <summary>
  /// Time the bot froze in its leaned-out pose; DureeTir seconds later the lean animation resumes.
  /// </summary>
  private float HeureDebutTir;
  private float DureeTir;
  private bool DebutPhaseTir;

  private float DistanceArme = 0.45f;

  /// <summary>
  /// Time of the last search that found a target. It is only updated on success, so a search that
  /// finds nobody repeats every frame.
  /// </summary>
  private float dateChercheCible;
  private bool rechargement;
  private float DateDernierDerapage;
  private bool ennemiAlentour;

  public Comportement botComportement;
  /// <summary>
  /// Reference to the opposing team's list in MainScript; it is passed to covers so they can choose
  /// a spot sheltered from those enemies.
  /// </summary>
  List<GameObject> ennemis;

  private NavMeshAgent navAgent;

  private Vector3 linkStart_, linkEnd_;
  private Quaternion linkRot_;
  private bool loadParam;

  GameObject modelScore;

  // Use this for initialization
  void Start () {
    // Score billboard prefab loaded from Resources; Toucher instantiates it.
    modelScore = Resources.Load("Prefabs/Score") as GameObject;
  }

  /// <summary>
  /// Order matters here: navAgent must be fetched before SetParameters writes its speed, and the
  /// weapon must be set before Tirer reads Canon and ScriptArme.
  /// </summary>
  public void Init(MainScriptPartie ScriptPrincipal, bool loadParameters) {
    loadParam = loadParameters;

    navAgent = GetComponent<NavMeshAgent>();

    MainScript = ScriptPrincipal;
    // Sets up the weapon assigned in the inspector, which also fills the magazine.
    ChangerArme(Arme);

    SetParameters();
    
    tr = transform;

    

    // The spawn destination is found by name, so the scene needs an object called Destination
    // followed by this bot's tag, for example DestinationTeam1.
    startDestination = GameObject.Find("Destination" + gameObject.tag).transform;
    destination = startDestination.position;

    Couverts = GameObject.FindGameObjectsWithTag("Couvert");


    // Any tag other than Team1 makes this bot treat Team1 as its enemies.
    if (gameObject.tag == "Team1"){
      ennemis = MainScript.joueursTeam2;
    }
    else {
      ennemis = MainScript.joueursTeam1;
    }

    InitAnimations();
  }

  /// <summary>
  /// The weapon needs a child named Canon, the muzzle that Tirer uses as the ray origin, and a
  /// ScriptArmes component. A new weapon always starts with a full magazine.
  /// </summary>
  public void ChangerArme(Transform _Arme) {
    Arme = _Arme;
    Canon = Arme.FindChild("Canon");
    ScriptArme = Arme.GetComponent<ScriptArmes>();
    NombreBalles = ScriptArme.MunitionsMax;
  }

  /// <summary>
  /// Only when Init was called with loadParameters does this copy precision, action interval, speed
  /// and deviation from the selected parameter set; otherwise the inspector values stay.
  /// angleDeviation is set nowhere else in this class, so it keeps its default of zero unless
  /// loaded here.
  /// </summary>
  public void SetParameters() {
    if (loadParam) {
      PrecisionBot = MainScript.parameters.datas[MainScript.parameters.actualData].precision;
      TimerActions = MainScript.parameters.datas[MainScript.parameters.actualData].secondsBeetweenActions;
      speed = MainScript.parameters.datas[MainScript.parameters.actualData].speed;
      navAgent.speed = speed;
      angleDeviation = MainScript.parameters.datas[MainScript.parameters.actualData].angleDeviation;
    }

    // Put Robot to standing position
    Couvert = false;
    AttenteAction = true;
  }

  // LateUpdate is called once per frame after Update
  void LateUpdate () {
    // Both look angles ease back toward zero each frame, so the head turn fades once no target
    // refreshes it; at 60 fps each step closes about 5 percent of the gap.
    angleRegardDG = Mathf.LerpAngle(angleRegardDG, 0, Time.deltaTime * 3);
    angleRegardHB = Mathf.LerpAngle(angleRegardHB, 0, Time.deltaTime * 3);

    if (!Dead && MainScript.partieLancee && CibleActuelle != null && !rechargement) {
      // Players are aimed at 0.8 units above their origin; bots on the MainBot layer are aimed at
      // their head bone.
      Vector3 headOffset = new Vector3(0f, 0.8f, 0f);
      Vector3 targetPos = CibleActuelle.transform.position + headOffset;
      if (CibleActuelle.gameObject.layer == LayerMask.NameToLayer("MainBot")) {
        targetPos = CibleActuelle.GetComponent<Bots>().Tete.transform.position;
      }
      Vector3 targetVec = (targetPos - Tete.position).normalized;

      // The angle between the head's up axis and the target, divided by 30 and then by 4.5,
      // becomes the turn-clip hold time: 45 degrees gives 45 / 30 / 4.5 ≈ 0.33. A negative dot
      // product with the head's forward axis picks the positive (right) branch.
      float headAngleUD = Vector3.Angle(Tete.up, targetVec);
      if (Vector3.Dot(Tete.transform.forward, targetVec) < 0) {
        angleRegardDG = headAngleUD * (1.0f / 30.0f) / 4.5f ;
      } else {
        angleRegardDG = - headAngleUD * (1.0f / 30.0f) / 4.5f ;
      }


      // While the bot leans out of cover, a target more than 30 degrees off the head's up axis is
      // dropped rather than fired at. Otherwise Tirer runs every frame, and its own fire-rate
      // check limits the shots.
      if (Tir != AngleTir.Aucun && headAngleUD > 30.0f) {
        CibleActuelle = null;
      } else {
        Tirer(CibleActuelle.gameObject);
      }
    }
  }

  // Update is called once per frame
  void Update () {

    // Decision logic runs before animation, so GestionAnimations sees this frame's Couvert, Tir
    // and rechargement flags.
    UpdateBotEnnemi();
    GestionAnimations();
    CheckEnnemisAlentour();

    

    if (Dead) {
      // DeadTime is stamped once, on the first frame the dead bot is within 1 unit of its start
      // position; a value of zero means it has not been stamped yet.
      if (DeadTime == 0 && Vector3.Distance(transform.position, startPosition.position) < 1.0f) {
        DeadTime = Time.fixedTime;
      }

      if (MainScript.modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot) {
        GoToDestination(MainScript.sortieBots.position);
      } else {
        GoToDestination(startPosition.position);
      }
    } 

    // In SurvivalShoot mode, MainScript removes a dead bot once it is within 2 units of the bot
    // exit.
    if (MainScript.modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot && Dead && Vector3.Distance(transform.position, MainScript.sortieBots.position) < 2.0f) {
      MainScript.SupprimerBot(gameObject);
    }
  }

  // Mise a jour du bot qui joue contre le joueur
  void UpdateBotEnnemi() {
    // Rotation is given back to the agent every frame and taken away again only while in cover,
    // where the bot turns itself.
    navAgent.updateRotation = true;
    if (MainScript.partieLancee) {
      if (Dead) {
        navAgent.speed = outSpeed;

        CheckArrivee();

      } else {
        
        if (Couvert) {
          navAgent.updateRotation = false;
          // In cover the bot faces along the cover's right or left axis, depending on which side
          // of the cover it stands. The rotation is then flattened to yaw only.
          if (CouvertCible.Droite(transform.position)) {
            DirectionRegard = CouvertCible.transform.right;
          } else {
            DirectionRegard = -CouvertCible.transform.right;
          }
          tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(DirectionRegard), rotationSpeed * Time.deltaTime);
          tr.eulerAngles = new Vector3(0, tr.eulerAngles.y, 0);
        } else {
          CheckArrivee();
        }

        // After a search that found a target, the next search waits half a second.
        if (dateChercheCible + 0.5f < Time.fixedTime) {
          ChercherCible();
        }

        // A dodge is allowed only after TempsEntreDeuxDerapage seconds since the last one, and
        // only while out of cover and either more than 5 units from the chosen cover or with no
        // cover chosen.
        if (TirAlentours && !Couvert && (TempsEntreDeuxDerapage + DateDernierDerapage < Time.fixedTime)) {
          // Si plus loin de sa cible que l'angle mort (surtout utile pour l'IA géniale (on check pas si il est plus loin ou plus près du couvert))
          if (CouvertCible == null || Vector3.Distance(transform.position, CouvertCible.transform.position) > 5.0f) {
            DateDernierDerapage = Time.fixedTime;
            Deraper = true;
            facteurVitesseDerapage = 3;
          }
        }

        // Within 3 units the bot touches its target directly. It calls Toucher on the target's
        // MainPlayerTactil component, or on its Bots component when there is none.
        if (CibleActuelle != null && Vector3.Distance(CibleActuelle.transform.position, transform.position) < 3.0f) {
          MainPlayerTactil player = CibleActuelle.GetComponent<MainPlayerTactil>();
          if(player != null)
            player.Toucher(transform);
          else
            CibleActuelle.GetComponent<Bots>().Toucher(transform);
        }

        // Within 10 units the bot leaves cover, frees the cover point and switches to chase mode.
        if (CibleActuelle != null && Vector3.Distance(CibleActuelle.transform.position, transform.position) < 10.0f) {
          LeaveCover();
          ModePoursuite = true;
          AttenteAction = false;
        }


        if (ModePoursuite) {
          if (CibleActuelle != null) {
            bool cibleMorte = false;
            // A bot target counts as out when it is Dead; a player target counts as out once it
            // has been hit at least once.
            if (CibleActuelle.gameObject.layer == LayerMask.NameToLayer("MainBot")) {
              cibleMorte = CibleActuelle.GetComponent<Bots>().Dead;
            } else if (CibleActuelle.GetComponent<MainPlayerTactil>().NombreDeFoisTouche > 0) {
              cibleMorte = true;
            } else {
              cibleMorte = false;
            }

            // The chase stops within 2 units, or once the target is out. The bot then picks cover,
            // or waits for its next action if none is free.
            if (Vector3.Distance(transform.position, CibleActuelle.transform.position) > 2.0f && !cibleMorte) {
              GoToDestination(CibleActuelle.transform.position);
            } else {
              ModePoursuite = false;
              CouvertCible = SelectCouvert();
              if (CouvertCible != null) {
                GoToDestination(CouvertCible.GetDestinationBot(transform.position, ennemis));
                AttenteAction = false;
              } else {
                AttenteAction = true;
              }
            }
          } else {
            // If the target is lost during a chase, the bot looks for cover at once, or waits if
            // no cover qualifies.
            ModePoursuite = false;

            CouvertCible = SelectCouvert();

            if (CouvertCible != null) {
              GoToDestination(CouvertCible.GetDestinationBot(transform.position, ennemis));
              AttenteAction = false;
            } else {
              AttenteAction = true;
            }
          }
        } else if (AttenteAction) {
          // When idle, a new action is chosen only after TimerActions seconds since the last one.
          // In cover this happens only when no target is in view, so a bot in cover with a target
          // stays put while LateUpdate keeps firing.
          if (TimerActions + DateDerniereAction < Time.fixedTime) {
            if (!Couvert || CibleActuelle == null) {
              SelectAction();
            }
          }
        }
      }
    }
  }

  private void CheckArrivee() {
    // Arrival means the agent still has a path and less than 0.1 units of it remain.
    if (navAgent.hasPath && navAgent.remainingDistance < 0.1f) {
      ReachedEndOfPath();
    }
  }

  /// <summary>
  /// Entering a trigger tagged SonMarche picks the footstep clip from the trigger's name; an
  /// unknown name falls back to the concrete clip. GestionAnimations plays this clip while the bot
  /// runs.
  /// </summary>
  void OnTriggerEnter(Collider other) {
    // Update AudioComponent for the good sound !
    if (other.tag == "SonMarche") {
      Debug.Log("OK : " + other.name);
      switch (other.name) {
        case "Terre":
          sonMarche = sonTerre;
          break;
        case "Bois":
          sonMarche = sonBois;
          break;
        case "Beton":
          sonMarche = sonBeton;
          break;
        default :
          sonMarche = sonBeton;
          break;
      }
    }
  }

  public void GoToDestination(Vector3 Destination) {
    navAgent.SetDestination(Destination);
  }

  /// <summary>
  /// Arrival ends the current move and the bot goes idle. If the move was toward a cover, the bot
  /// is marked as in cover and the action timer restarts, so the next SelectAction waits
  /// TimerActions seconds. Arrival with no cover target leaves Couvert unchanged.
  /// </summary>
  virtual public void ReachedEndOfPath() {
    if (!AttenteAction) {
      AttenteAction = true;
      if (CouvertCible != null) {
        DateDerniereAction = Time.fixedTime;
        Couvert = true;
      }
    }
  }

  /// <summary>
  /// Picks a weighted random action from botComportement. In cover the choices are stay, shoot from
  /// cover or leave; out of cover they are run to cover or rush the target.
  /// </summary>
  public void SelectAction() {
    if (Couvert) {
      float immobile = botComportement.Immobile;
      float tirCouvert = botComportement.TirACouvert;
      float fuyez = botComportement.Sortie;

      // With no enemy within 20 units, only leaving is weighted, unless TirAlentours adds 30 to
      // staying. A target in view sets the leave weight to zero.
      if (!ennemiAlentour) {
        tirCouvert = 0;
        immobile = 0;
        fuyez = 100;
      }
      
      if (TirAlentours) {
        immobile = immobile + 30.0f;
      }

      if (CibleActuelle != null) {
        fuyez = 0;
      }

      // Example: weights 20, 30 and 50 give a total of 100 and a result in [1, 100]. A result of
      // 15 stays, 40 shoots and 70 leaves.
      float total = immobile + tirCouvert + fuyez;
      float result = Random.Range(1, total);

      if (result <= immobile) {
        // RIEN
      } else if (result <= immobile + tirCouvert) {
        AttenteAction = false;
        // The int overload excludes its upper bound, so the freeze lasts 1 or 2 seconds.
        // HeureDebutTir is pushed 999 seconds ahead so the freeze-end test in GestionAnimations
        // cannot pass before the freeze has started.
        DureeTir = Random.Range(1, 3);
        HeureDebutTir = Time.fixedTime + 999.0f;
        DebutPhaseTir = false;
        Debug.Log("Tir - Duree : " + DureeTir);
        // The cover decides which side to lean out from. Tir then drives the lean animation and
        // the narrower 80-degree search arc.
        ScriptCouvert.PosteTir posteTir = CouvertCible.ChoisirAngleTir(transform.position);
        switch (posteTir) {
          case ScriptCouvert.PosteTir.Haut :
            Tir = AngleTir.Haut;
            break;
          case ScriptCouvert.PosteTir.Droite :
            Tir = AngleTir.Droite;
            break;
          case ScriptCouvert.PosteTir.Gauche :
            Tir = AngleTir.Gauche;
            break;
        }
      } else if (result <= immobile + tirCouvert + fuyez) {
        CouvertCible = SelectCouvert();
        if (CouvertCible == null) {
          // With no usable cover, the bot heads for destination, which SelectCouvert has just set
          // to the objective or to the nearest enemy.
          Debug.Log("Pas de destination");
          GoToDestination(destination);
        } else {
          GoToDestination(CouvertCible.GetDestinationBot(transform.position, ennemis));
        }
        AttenteAction = false;
      }
    } else {
      float cover = botComportement.CourseACouvert;
      float cible = botComportement.CourseSurCible;
      float terre = botComportement.SautATerre;

      float total = cover + cible;
      // Example: cover weight 60 and target weight 40 give a result in [1, 100]. A result of 30
      // rushes a target that is under 5 units away; any other result goes to cover.
      float result = Random.Range(1, total);

      if (CibleActuelle != null && Vector3.Distance(CibleActuelle.transform.position, transform.position) < 5 && result <= cible) {
        Debug.Log("Rush Cible");
        LeaveCover();
        ModePoursuite = true;
        AttenteAction = false;
      } else if (result <= cover + cible) {
        Debug.Log("Go couvert");
        CouvertCible = SelectCouvert();
        if (CouvertCible == null) {
          Debug.Log("Pas de destination");
          GoToDestination(destination);
        } else {
          GoToDestination(CouvertCible.GetDestinationBot(transform.position, ennemis));
        }
        AttenteAction = false;
      }
    }

    // The action time is stamped even when the bot stays put, so every outcome waits out the next
    // TimerActions interval.
    DateDerniereAction = Time.fixedTime;
  }

  /// <summary>
  /// Sets ennemiAlentour when the nearest living enemy, or the first list entry if none is alive,
  /// is under 20 units away; SelectAction reads this flag.
  /// </summary>
  private void CheckEnnemisAlentour() {
    GameObject ennemi = GetNearestEnnemi();
    if (Vector3.Distance(transform.position, ennemi.transform.position) < 20.0f) {
      ennemiAlentour = true;
    } else {
      ennemiAlentour = false;
    }
  }

  /// <summary>
  /// Frees the cover point for other bots and clears this bot's own cover state; navigation is left
  /// untouched.
  /// </summary>
  private void LeaveCover() {
    if (CouvertCible != null) {
        CouvertCible.Occupe = false;
      }
      CouvertCible = null;
      Couvert = false;
  }

  /// <summary>
  /// Rebuilds CibleActuelle from scratch. It is cleared first, so a search that finds nobody leaves
  /// the bot without a target.
  /// </summary>
  private void ChercherCible() {
    CibleActuelle = null;

    int layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("MainBot");
    // Sweeps a sphere of radius 70 from 70 units below the bot to 70 units above, on the Player
    // and MainBot layers only.
    RaycastHit[] hits = Physics.SphereCastAll(new Ray(transform.position - new Vector3(0, 70, 0), new Vector3(0, 1, 0)), 70, 140, layerMask);

    Vector3 cibleVecteur = Vector3.zero;
    float angleMin = 85;

    cibleVecteur = Tete.up;
    cibleVecteur.y = 0;

    // The view axis and half-angle depend on posture: 85 degrees around the body's forward axis in
    // the open, 90 in cover when not shooting, and 80 around the head's up axis when leaning out
    // to shoot.
    if (Couvert) {
      if (Tir == AngleTir.Aucun) {
        cibleVecteur = transform.forward;
        angleMin = 90;
      } else {
        cibleVecteur = Tete.up;
        angleMin = 80;
      }
    } else {
      cibleVecteur = transform.forward;
    }

    GameObject closest = null;
    for (int i = 0; i < hits.Length; i++) {
      // Each hit is resolved to its root object, so a hit on any child collider counts as the
      // whole player or bot.
      GameObject _hitBot = hits[i].collider.transform.root.gameObject;

      Bots autreBot = _hitBot.GetComponent<Bots>();
      MainPlayerTactil autreJoueur = _hitBot.GetComponent<MainPlayerTactil>();

      bool isDead = false;

      if (autreBot != null) {
        isDead = autreBot.Dead;
      } else if (autreJoueur != null) {
        isDead = autreJoueur.Dead;
      }

      // A candidate must be another object with a different team tag, not dead, in front of the
      // view axis, inside the half-angle, and visible from this bot's head to its own head. The
      // nearest such candidate becomes the target.
      if (!Object.Equals(gameObject, _hitBot) && _hitBot.tag != gameObject.tag && !isDead) {
        Vector3 fwd = transform.TransformDirection(Vector3.forward);
        Vector3 dirVectorTarget = _hitBot.transform.position - transform.position;
        if (Vector3.Dot(cibleVecteur, dirVectorTarget) > 0) {
          float headAngle = Vector3.Angle(cibleVecteur, dirVectorTarget);

          // L'ennemi est bien dans le champs de vision
          if (headAngle < angleMin) {
            // Check line of sight
            Vector3 enemyHeadPos = Vector3.zero;
            if (_hitBot.layer == LayerMask.NameToLayer("Player")) {
              // Players have no head bone here, so their head is taken as 1.3 units above their
              // origin.
              enemyHeadPos = _hitBot.transform.position + new Vector3(0, 1.3f, 0);
            } else {
              enemyHeadPos = _hitBot.GetComponent<Bots>().Tete.position;
            }

            if (LigneDeVue(Tete.transform.position, enemyHeadPos)) {
              if (closest == null || Vector3.Distance(transform.position, closest.transform.position) > Vector3.Distance(transform.position, _hitBot.transform.position)) {
                closest = _hitBot;
              }
            }
          }
        }

        if(closest != null) {
          dateChercheCible = Time.fixedTime;
          CibleActuelle = closest.transform;
        }
      }
    }
  }

  /// <summary>
  /// Reports whether any object on the Bille layer with a different tag lies within a radius-3
  /// sphere swept 3 units upward from the bot.
  /// </summary>
  private bool BillesAlentours() {
    int layerMask = 1 << LayerMask.NameToLayer("Bille");

    RaycastHit[] hits = Physics.SphereCastAll(new Ray(transform.position, new Vector3(0, 1, 0)), 3.0f, 3.0f, layerMask);

    for (int i = 0; i < hits.Length; i++) {
      RaycastHit hit = hits[i];
      if (hit.transform.tag != transform.tag) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Picks a cover point to move to. The reference point is the current cover if there is one,
  /// otherwise the bot. The goal is the Objectif object in QG mode, otherwise the nearest enemy,
  /// and it is stored in destination so callers can fall back on it.
  /// </summary>
  ScriptCouvert SelectCouvert(bool proximite = true) {
    System.Collections.ArrayList tabCouvert = new System.Collections.ArrayList();
    System.Collections.ArrayList tabDistance = new System.Collections.ArrayList();
    ScriptCouvert _ScriptCouvert = null;
    Vector3 pointDepart = transform.position;
    if (CouvertCible != null) {
      pointDepart = CouvertCible.transform.position;
    }
    ScriptCouvert ancienCouvert = CouvertCible;

    // The old cover is released before scanning, so its Occupe flag no longer excludes it.
    LeaveCover();

    if (MainScript.modeJeu.Type == ModeJeuData.TypePartie.QG) {
      destination = GameObject.Find("Objectif").transform.position;
    } else {
      destination = GetNearestEnnemi().transform.position;
    }

    float distanceDepart = Vector3.Distance(pointDepart, destination);

    for (int i = 0; i < Couverts.Length; i++) {
      _ScriptCouvert = Couverts[i].transform.GetComponent<ScriptCouvert>();
      float distDuRobot = Vector3.Distance(transform.position, _ScriptCouvert.transform.position);
      float distanceCouvert = Vector3.Distance(_ScriptCouvert.transform.position, destination);

      if (!_ScriptCouvert.Equals(CouvertCible)) {
        if (!_ScriptCouvert.Occupe) {
          // With proximite set, only covers nearer the goal than the reference point qualify.
          // Covers 3 units or less from the bot are skipped, and a friendly bot also skips covers
          // within 2 units of the player.
          if (!proximite || distanceCouvert < distanceDepart) {
            if (distDuRobot > 3) {
              if (BotAmi) {
                if (Vector3.Distance(MainScript.joueur.transform.position, _ScriptCouvert.transform.position) > 2) {
                  AjouterDansTableauAvecOrdonnancementCroissant(ref tabCouvert, ref tabDistance, _ScriptCouvert, distDuRobot);
                }
              } else {
                AjouterDansTableauAvecOrdonnancementCroissant(ref tabCouvert, ref tabDistance, _ScriptCouvert, distDuRobot);
              }
            }
          }
        }
      }
    }

    // The list is sorted by distance from the bot, and Temerite caps how far down the list the
    // random pick may reach. Example: five candidates with Temerite 2 give Random.Range(0, 2), so
    // index 0 or 1; a single candidate gives Range(0, 0), which returns 0.
    if (tabCouvert.Count > 0) {
      int temerite = Mathf.Min(botComportement.Temerite, tabCouvert.Count - 1);
      int index = Random.Range(0, temerite);
      return tabCouvert[index] as ScriptCouvert;
    } else if (ancienCouvert != null) {
      Debug.Log("Cherche nouveau couvert");
      return ancienCouvert;
    } else {
      return null;
    }
  }

  /// <summary>
  /// Inserts into two parallel lists kept in ascending distance order, placing ties before the
  /// existing equal entry. Example: distances [2, 5] plus a new 5 become [2, 5 (new), 5].
  /// </summary>
  void AjouterDansTableauAvecOrdonnancementCroissant(ref System.Collections.ArrayList TableauObject, ref System.Collections.ArrayList TableauDistances, ScriptCouvert Couvert, float Distance) {
    for (int i = 0; i < TableauDistances.Count; i++) {
      if (Distance <= ((float)(TableauDistances[i]))) {
        TableauDistances.Insert(i, Distance);
        TableauObject.Insert(i, Couvert);
        return;
      }
    }
    TableauDistances.Add(Distance);
    TableauObject.Add(Couvert);
    return;
  }

  /// <summary>
  /// Casts from TeteTireur toward Cible, stopping at the target's distance, and returns false when
  /// any Ground, Obstacle, Niveau1 or Shoot collider lies between them. The ray is also drawn in
  /// the Scene view, green when clear and red when blocked.
  /// </summary>
  bool LigneDeVue(Vector3 TeteTireur, Vector3 Cible) {
    // Vecteur entre la tete et le joueur
    Vector3 positionCible = Cible - TeteTireur;
    Ray ray = new Ray(TeteTireur, positionCible);
    var layerTir = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Niveau1") | 1 << LayerMask.NameToLayer("Shoot");

    float distance = Vector3.Distance(TeteTireur, Cible);
    RaycastHit[] hits = Physics.RaycastAll(ray, distance, layerTir);
    
    bool ret = true;

    for (int i = 0; i < hits.Length; i++) {
      RaycastHit hit = hits[i];

      if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Obstacle") || hit.transform.gameObject.layer == LayerMask.NameToLayer("Ground") || hit.transform.gameObject.layer == LayerMask.NameToLayer("Niveau1") || hit.transform.gameObject.layer == LayerMask.NameToLayer("Shoot")) {
        ret = false;
      } else if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Player") && hit.transform.tag == transform.tag) {
        ret = false;
      }
    }

    if (ret) {
      Debug.DrawRay(TeteTireur, positionCible, Color.green);
    } else {
      Debug.DrawRay(TeteTireur, positionCible, Color.red);
    }
    return ret;
  }

  /// <summary>
  /// Fires one hitscan shot once the weapon's Cadence interval has passed since the last shot. An
  /// empty magazine starts a reload instead, which GestionAnimations completes.
  /// </summary>
  void Tirer(GameObject Cible) {
    if ((DateDernierTir + ScriptArme.Cadence) <= Time.fixedTime) {
      if (NombreBalles <= 0) {
        Recharger();
      } else {
        Arme.audio.PlayOneShot(sonTir);
        // On multiplie la précision de l'arme par celle du robot
        float Precision = Mathf.Max(0.1f, (ModificateurPrecision + ScriptArme.Precision) * PrecisionBot);

        Vector3 hitPos = Vector3.zero;
        if (Cible.layer == LayerMask.NameToLayer("Player")) {
          hitPos = Cible.transform.position + new Vector3(0, 0.3f, 0); // Tir au milieu du corps
        } else {
          hitPos = Cible.GetComponent<Bots>().Tete.transform.position;
        }

        Vector3 aimDirection = hitPos - Canon.position;
        // pitchAxis and yawAxis are both perpendicular to the aim, giving two axes for the yaw and
        // pitch jitter. The aim must not be vertical, or the cross product is zero.
        Vector3 pitchAxis = Vector3.Cross(aimDirection, new Vector3(0, 1, 0));
        Vector3 yawAxis = Vector3.Cross(aimDirection, pitchAxis);

        // The float overload of Random.Range includes both bounds, and the yaw and pitch offsets
        // are drawn independently.
        float HorizontalAngle = Random.Range(-angleDeviation / Precision, angleDeviation / Precision);
        Quaternion HorizontalRotation = Quaternion.AngleAxis(HorizontalAngle, yawAxis);

        float VerticalAngle = Random.Range(-angleDeviation / Precision, angleDeviation / Precision);
        Quaternion VerticalRotation = Quaternion.AngleAxis(VerticalAngle, pitchAxis);

        // Si on est trop proche on peut pas faire gaffe a notre visée
        if (Vector3.Distance(hitPos, Canon.position) > 2.0f) {
          aimDirection = HorizontalRotation * VerticalRotation * aimDirection;
        }
          
        Debug.DrawRay(Canon.position, aimDirection, Color.blue);

        RaycastHit hit;
        int mask = 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Shoot") | 1 << LayerMask.NameToLayer("MainBot") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Niveau1");
        // The ray reaches up to 999 units on the obstacle, bot and player layers. The first thing
        // it hits gets the impact sound, and only a root with a different team tag takes the hit.
        if (Physics.Raycast(new Ray(Canon.position, aimDirection), out hit, 999, mask)) {
          Transform _tr = hit.transform.root;
          AudioSource.PlayClipAtPoint(sonImpact,hit.point);
          if (_tr.tag != tag)
          {
            if (_tr.gameObject.layer == LayerMask.NameToLayer("MainBot"))
            {
              Bots AutreBot = _tr.GetComponent<Bots>();
              AutreBot.Toucher(transform);
            }
            else if (_tr.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
              MainPlayerTactil AutreJoueur = _tr.GetComponent<MainPlayerTactil>();
              AutreJoueur.Toucher(transform);
            }
          }
          else
          {
            // Se viser soi meme c mal
          }
        }
        // Each shot uses a round and restarts the fire-rate timer, whether or not it hit.
        NombreBalles--;
        DateDernierTir = Time.fixedTime;
      }
    }
  }


  /// <summary>
  /// Builds a blood decal mesh at the hit point, projected along the inverted surface normal, and
  /// attaches it to objWithSkin as a skinned decal.
  /// </summary>
  void SkinDecal(RaycastHit point, GameObject objWithSkin)
  {
    Mesh mesh = DecalCreator.CreateDecalMesh( i_blood, point.point, -point.normal, objWithSkin, Vector3.zero);
    DecalCreator.CreateDynamicSkinnedDecal(mesh, objWithSkin, i_blood, null);
  }

  /// <summary>
  /// Only flags the reload; GestionAnimations plays Reload_Bot and refills the magazine near its
  /// end.
  /// </summary>
  void Recharger() {
    Arme.audio.PlayOneShot(sonRechargement);
    rechargement = true;
  }

  /// <summary>
  /// The first hit sends the bot off the field, reports the elimination to MainScript with a flag
  /// that tells whether a player fired, and spawns a score billboard showing the elimination
  /// reward. Later hits skip all of that, but Dead is set either way.
  /// </summary>
  public void Toucher(Transform Tireur) {
    Debug.Log("Touché ");
    if (!Dead) {
      if (MainScript.modeJeu.Type == ModeJeuData.TypePartie.SurvivalShoot) {
        GoToDestination(MainScript.sortieBots.position);
      } else {
        GoToDestination(startPosition.position);
      }
      Couvert = false;
      ModePoursuite = false;

      if (Tireur.gameObject.layer == LayerMask.NameToLayer("Player")) {
        MainScript.PersoTouche(transform.tag, true, false);
      } else {
        MainScript.PersoTouche(transform.tag, false, false);
      }

      GameObject score = Instantiate(modelScore,Tete.position, Quaternion.identity) as GameObject ;

      score.GetComponent<BillboardScore>().texte = MainScript.modeJeu.gainArgentElimination.ToString() ;

    }
    Dead = true;
  }

  /// <summary>
  /// Base movement loops run on layer 0, and the turn, reload and out clips run on layer 1 so they
  /// play over the movement. The three cover-turn clips ping-pong, which lets GestionAnimations
  /// treat time between one and two clip lengths as the return swing.
  /// </summary>
  void InitAnimations() {
    animation.wrapMode = WrapMode.Loop;

    animation["Turn_Cover"].wrapMode = WrapMode.PingPong;
    animation["Turn_Cover_Inverse"].wrapMode = WrapMode.PingPong;
    animation["Turn_Cover_In_Place"].wrapMode = WrapMode.PingPong;

    animation["Run_Bot"].wrapMode = WrapMode.Loop;
    animation["Run_Bot"].layer = 0;
    animation["Head_Turn_Bot"].wrapMode = WrapMode.Loop;
    animation["Head_Turn_Bot"].layer = 0;
    animation["Walk_Bot"].wrapMode = WrapMode.Loop;
    animation["Walk_Bot"].layer = 0;

    // ClampForever holds the last frame, so a turn clip can be pinned at a chosen time.
    animation["Tourner_Droite"].wrapMode = WrapMode.ClampForever;
    animation["Tourner_Droite"].layer = 1;
    animation["Tourner_Gauche"].wrapMode = WrapMode.ClampForever;
    animation["Tourner_Gauche"].layer = 1;
    animation["Tourner_Haut"].wrapMode = WrapMode.ClampForever;
    animation["Tourner_Haut"].layer = 1;
    animation["Tourner_Bas"].wrapMode = WrapMode.ClampForever;
    animation["Tourner_Bas"].layer = 1;

    animation["Reload_Bot"].wrapMode = WrapMode.Once;
    animation["Reload_Bot"].layer = 1;

    animation["Out_Bot"].wrapMode = WrapMode.ClampForever;
    animation["Out_Bot"].layer = 1;
  }

  void GestionAnimations() {
    float sqrSpeed = navAgent.velocity.sqrMagnitude;
    // A squared speed above 10 (about 3.2 units per second) runs, with playback scaled to it: 5
    // units per second gives 25 / 22 ≈ 1.14. Above 1 the bot walks; otherwise it idles and the
    // footsteps stop.
    if (sqrSpeed > 10.0f && !Dead) {
      animation["Run_Bot"].speed = sqrSpeed / 22;
      animation.CrossFade("Run_Bot");

      if (!audio.isPlaying) {
        audio.clip = sonMarche;
        audio.Play();
      }
    } else if (sqrSpeed > 1.0f) {
      animation.CrossFade("Walk_Bot");
    } else {
      animation.CrossFade("Idel_Bot");
      audio.Stop();
    }

    // Animation pour les deplacements tactil
    if (Dead) {
      animation.CrossFade("Out_Bot");
    } else if (rechargement) {
      animation.CrossFade("Reload_Bot");
      // The magazine refills when the reload clip is within 0.1 seconds of its end.
      if (animation["Reload_Bot"].time >= animation["Reload_Bot"].length - 0.1f) {
        NombreBalles = ScriptArme.MunitionsMax;
        rechargement = false;
      }
    } else {
      if (animation.IsPlaying("Out_Bot")) {
        animation.Stop("Out_Bot");
      }
      if (animation.IsPlaying("Reload_Bot")) {
        animation.Stop("Reload_Bot");
      }
      if (Mathf.Abs(angleRegardDG) > 0.001f) {
        if (angleRegardDG > 0) {
          animation.CrossFade("Tourner_Droite");
          // The turn clip plays until its time reaches the look amount and is then held there, so
          // a larger angleRegardDG gives a wider turn.
          if (animation["Tourner_Droite"].time >= angleRegardDG) {
            animation["Tourner_Droite"].time = angleRegardDG;
          }
        } else {
          animation.CrossFade("Tourner_Gauche");
          if (animation["Tourner_Gauche"].time >= -angleRegardDG) {
            animation["Tourner_Gauche"].time = -angleRegardDG;
          }
        }
      } else {
        // With no turn wanted, any turn clip still playing fades to zero weight over half a
        // second.
        if (animation.IsPlaying("Tourner_Droite")) {
          animation.Blend("Tourner_Droite", 0, 0.5f);
        }
        if (animation.IsPlaying("Tourner_Gauche")) {
          animation.Blend("Tourner_Gauche", 0, 0.5f);
        }
      }
    }

    if (Couvert) {
      if (Tir != AngleTir.Aucun) {
        string animationName = string.Empty;
        if (Tir == AngleTir.Droite) {
          animationName = "Turn_Cover";
        } else if (Tir == AngleTir.Gauche) {
          animationName = "Turn_Cover_Inverse";
        } else if (Tir == AngleTir.Haut) {
          animationName = "Turn_Cover_In_Place";
        }

        // Shooting from cover runs through phases on a ping-pong clip. Before one clip length the
        // bot leans out; at one length it freezes (speed 0) and stamps HeureDebutTir; DureeTir
        // seconds later the clip resumes and swings back; at twice the length the lean is over and
        // the bot waits for its next action.
        if(animation[animationName].time >= animation[animationName].length * 2) {
          Tir = AngleTir.Aucun;
          AttenteAction = true;
        } else if(animation[animationName].time >= animation[animationName].length) {
          if (HeureDebutTir + DureeTir <= Time.fixedTime) {
            animation[animationName].speed = 1.0f;
          } else if (!DebutPhaseTir) {
            animation[animationName].speed = 0f;
            HeureDebutTir = Time.fixedTime;
            DebutPhaseTir = true;
          }
        }
        animation.CrossFade(animationName);

      } else {
        animation.CrossFade("Head_Turn_Bot");
      }
    }
  }

  public void Detruire() {
    Destroy(gameObject);
  }

  /// <summary>
  /// Returns the closest living enemy from the opposing team list. The list must hold at least one
  /// entry. If none is alive, its first entry is returned whatever its distance, and living enemies
  /// 9999 or more units away are never picked.
  /// </summary>
  GameObject GetNearestEnnemi() {
    List<GameObject> teamEnnemi;
    if (tag == "Team1") {
      teamEnnemi = MainScript.joueursTeam2;
    } else {
      teamEnnemi = MainScript.joueursTeam1;
    }

    GameObject ennemiPlusProche = teamEnnemi[0];
    float distancePlusProche = 9999f;

    foreach (GameObject ennemi in teamEnnemi) {
      bool ennemiVivant = false;
      if (ennemi.layer == LayerMask.NameToLayer("Player") && !ennemi.GetComponent<MainPlayerTactil>().Dead) {
        ennemiVivant = true;
      }
      if (ennemi.layer == LayerMask.NameToLayer("MainBot") && !ennemi.GetComponent<Bots>().Dead) {
        ennemiVivant = true;
      }

      // only living players and bots are considered
      if (ennemiVivant) {
        float dist = Vector3.Distance(ennemi.transform.position, transform.position);
        if (dist < distancePlusProche) {
          distancePlusProche = dist;
          ennemiPlusProche = ennemi;
        }
      }
    }

    return ennemiPlusProche;
  }

  /// <summary>
  /// Reports whether any enemy has line of sight to ciblePosition. Player entries are tested from
  /// 0.8 units above their own origin; for other entries the ray starts 0.8 units above this bot's
  /// own head.
  /// </summary>
  bool EnnemiTeamLigneOfSight(Vector3 ciblePosition) {
    
    List<GameObject> teamEnnemi;
    if (tag == "Team1") {
      teamEnnemi = MainScript.joueursTeam2;
    } else {
      teamEnnemi = MainScript.joueursTeam1;
    }

    foreach (GameObject ennemi in teamEnnemi) {
      bool ennemVue = false;
      if (ennemi.layer == LayerMask.NameToLayer("Player")) {
        ennemVue = LigneDeVue(ennemi.transform.position + new Vector3(0, 0.8f, 0), ciblePosition);
      } else {
        ennemVue = LigneDeVue(Tete.transform.position + new Vector3(0, 0.8f, 0), ciblePosition);
      }

      if (ennemVue) {
        return true;
      }
    }
    
    return false;
  }
}
