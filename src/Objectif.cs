/*
 * Scores a capture zone once per second of fixed time by counting each team's characters inside
 * it. Whichever team has more characters pulls the shared score toward itself: it first drains the
 * other team's score, then builds its own, up to scoreMax. Reaching scoreMax sets Controlled and
 * records when control began. OnGUI shows the higher of the two scores.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;


public class Objectif : MonoBehaviour
{
    public float rayonDaction = 10f;
    public int scoreTeam1 = 0;
    public int scoreTeam2 = 0;
    public int scoreMax = 100;
    public int vitesseAugmentationParSeconde = 5;
    public float lastCalcul;
    public float dateDebutControl;
    public bool Controlled = false;
    public List<Transform> compteurTeam1;
    public List<Transform> compteurTeam2;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // lastCalcul starts at 0, so the first count happens on the first frame, then at most once
        // per second.
        if (lastCalcul + 1 <= Time.fixedTime)
		{
            int LayerAindiquer = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("MainBot");
            // The sphere of radius rayonDaction starts one radius below the centre and sweeps two
            // radii upward, so it covers the zone from below to above. Only the Player and MainBot
            // layers are hit.
            RaycastHit[] hits = Physics.SphereCastAll(new Ray(transform.position - new Vector3(0,rayonDaction,0), Vector3.up),rayonDaction, rayonDaction*2, LayerAindiquer);
            compteurTeam1 = new List<Transform>();
            compteurTeam2 = new List<Transform>();
            foreach (RaycastHit hit in hits)
            {
                // Characters are counted by root, so several colliders on one character count
                // once. The team tag is read from the collider that was hit, not from the root.
                Transform racine = hit.transform.root;
                Debug.Log(racine.name);
                if(hit.transform.tag == "Team1" && !compteurTeam1.Contains(racine))
                {                    
                    compteurTeam1.Add(racine);
                }else if(hit.transform.tag == "Team2" && !compteurTeam2.Contains(racine))
                {
                    compteurTeam2.Add(racine);
                }
            }

            // A tie, including zero on both sides, leaves the scores unchanged.
            if(compteurTeam1.Count > compteurTeam2.Count)
            {
                AddScoreForTeam(1);               
            }else if(compteurTeam1.Count < compteurTeam2.Count)
            {               
                AddScoreForTeam(2);
            }

            lastCalcul = Time.fixedTime;
		}
    }

    /// <summary>
    /// Green when team 1 leads or ties, red otherwise. The colour is reset to white afterwards so
    /// later GUI is not tinted.
    /// </summary>
    void OnGUI()
    {
        int score;
        if(scoreTeam1 >= scoreTeam2)
        {
            score = scoreTeam1;
            GUI.color = Color.green;
        }else
        {
            score = scoreTeam2;
            GUI.color = Color.red;
        }

        GUI.Label(new Rect( Screen.width / 2 - 100, 0.05f * Screen.height, 200, 50),score.ToString());
        GUI.color = Color.white;      
    }

    /// <summary>
    /// With speed 5 and scoreTeam2 = 3, a team 1 win sets scoreTeam1 to 2 and scoreTeam2 to -2,
    /// which is clamped to 0. With scoreTeam2 = 10, only scoreTeam2 falls, to 5.
    /// </summary>
    private void AddScoreForTeam(int team)
    {
        if (team == 1)
        {
            if (scoreTeam2 > 0)
            {
                if(scoreTeam2 < vitesseAugmentationParSeconde)
                {
                    scoreTeam1 = vitesseAugmentationParSeconde - scoreTeam2;
                }
                scoreTeam2 -= vitesseAugmentationParSeconde;
            }else
            {
                scoreTeam1 += vitesseAugmentationParSeconde;
            }
        }
        else
        {
            if (scoreTeam1 > 0)
            {
                if (scoreTeam1 < vitesseAugmentationParSeconde)
                {
                    scoreTeam2 = vitesseAugmentationParSeconde - scoreTeam1;
                }
                scoreTeam1 -= vitesseAugmentationParSeconde;
            }
            else
            {
                scoreTeam2 += vitesseAugmentationParSeconde;
            }
        }

        scoreTeam1 = Mathf.Clamp(scoreTeam1, 0, scoreMax);
        scoreTeam2 = Mathf.Clamp(scoreTeam2, 0, scoreMax);

        // dateDebutControl is set only when control starts and is kept while the score stays at
        // max. Any drop below max clears both fields.
        if(scoreTeam1 == scoreMax || scoreTeam2 == scoreMax)
        {
            if (Controlled == false)
            {
                dateDebutControl = Time.fixedTime;
                Controlled = true;
            }
        }else
        {
            dateDebutControl = 0;
            Controlled = false;
        }
    }
}
