/*
 * When the tutorial starts, spawns the player prefab, tags it Team1, equips the weapon and Bille
 * saved in GameData, and applies the saved sensitivity.
 */
using UnityEngine;

public class Tuto : MonoBehaviour {

    private GameData gameData;
    private MainPlayerTactil joueur;

	// Use this for initialization
	void Start ()
    {
        gameData = GameData.GetInstance();
        this.Init();
	}

    private void Init()
    {
        // Resources.Load returns null if no prefab exists at this path, and the Instantiate below
        // would then fail.
        GameObject joueur = Resources.Load("Prefabs/Joueur/Joueur") as GameObject;
        
        // The scene must contain objects named StartPositionTuto and Barman, because Find returns
        // null otherwise.
        GameObject startPositionTuto = GameObject.Find("StartPositionTuto");
        GameObject barman = GameObject.Find("Barman");
        // The player is rotated to face from the start point toward the barman.
        GameObject instantiateJoueur = (GameObject)Instantiate(joueur, startPositionTuto.transform.position, Quaternion.LookRotation(barman.transform.position - startPositionTuto.transform.position));
        this.joueur = instantiateJoueur.GetComponent<MainPlayerTactil>();
        this.joueur.tag = "Team1";
        // Je passe son arme equipée
        this.joueur.ChargerArme(gameData.GetArmeDataByName(gameData.GetEquippedArme().Nom));
        // Je lui attribue sa bille equipée
        this.joueur.ChangerBilles(gameData.GetBilleDataByName(gameData.GetEquippedBille().Nom), false);
        this.joueur.Init(null);
        // The one Sensibility option is used for both look axes.
        instantiateJoueur.GetComponent<MouseLookTactil>().sensitivityX = gameData.options.Sensibility;
        instantiateJoueur.GetComponent<MouseLookTactil>().sensitivityY = gameData.options.Sensibility;
        
    }

	// Update is called once per frame
	void Update () {
	
	}
}
