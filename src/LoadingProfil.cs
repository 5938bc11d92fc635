/// <summary>
/// Values of Chargement.parametre: it is 1 on a fresh loader and every Charger sets it (0 by
/// default), so Player1 means the first scene of the run.
/// </summary>
public static class LoadingProfil {
	
	public const int Player1 = 1;
}
