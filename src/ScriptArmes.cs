/*
 * Per-weapon inspector settings: animation type, ReputationRequise, Cadence, Precision and
 * MunitionsMax.
 */
using UnityEngine;

public class ScriptArmes : MonoBehaviour {

    public enum TypeAnimArme { Camo, Fluo, Stock, Double, Lapin }
    public TypeAnimArme typeAnim;
    public int ReputationRequise;
    public float Cadence = 0.5f;
    public float Precision = 0.5f;
    public int MunitionsMax = 50;
}
