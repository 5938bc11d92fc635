// Stand-in for the game's servers on loopback: the online levels host, the Facebook relay page and the Facebook sign-in service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

// Usage: Server <port> <folder> [--name NAME] [--rate BYTES_PER_SECOND]
// Port 0 picks a free port; the "listening on" line gives the one taken.
static class Program
{
	const string Catalogue = "OnlineLevelsMarchage.xml";	// last part of OnlineXMLManager.URLXML
	const string Relais = "/facebook/test.php";				// path of FacebookMain.RedirectionURL
	const string Connexion = "/dialog/oauth";				// path of the sign-in page opened by AskForUserToken

	static string dossier;
	static string nomParDefaut = Environment.UserName;
	static int debit;										// bytes per second for level files, 0 = at once

	static readonly object verrou = new object();
	static readonly Dictionary<string, string> codeParAppareil = new Dictionary<string, string>();	// device id -> code
	static readonly Dictionary<string, string> nomParCode = new Dictionary<string, string>();		// code -> user name
	static readonly List<string> utilisateurs = new List<string>();								// user names; Id = index + 1
	static readonly List<string> posts = new List<string>();

	static void Main(string[] args)
	{
		int port = int.Parse(args[0]);
		dossier = Path.GetFullPath(args[1]);
		for (int i = 2; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--name") nomParDefaut = args[i + 1];
			else if (args[i] == "--rate") debit = int.Parse(args[i + 1]);
		}
		TcpListener ecoute = new TcpListener(IPAddress.Loopback, port);
		ecoute.Start();
		Console.WriteLine("listening on http://127.0.0.1:" + ((IPEndPoint)ecoute.LocalEndpoint).Port + "/");
		while (true)
		{
			TcpClient client = ecoute.AcceptTcpClient();
			Task.Run(() => { try { using (client) Servir(client.GetStream()); } catch (IOException) { } });
		}
	}

	// Reads one HTTP/1.1 request, answers it and closes the connection.
	static void Servir(NetworkStream flux)
	{
		MemoryStream lu = new MemoryStream();
		byte[] tampon = new byte[8192];
		int fin;
		while ((fin = FinEntete(lu)) < 0)
		{
			int n = flux.Read(tampon, 0, tampon.Length);
			if (n == 0) return;
			lu.Write(tampon, 0, n);
		}
		string[] lignes = Encoding.ASCII.GetString(lu.GetBuffer(), 0, fin).Split("\r\n");
		string[] demande = lignes[0].Split(' ');
		Dictionary<string, string> entetes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		foreach (string l in lignes.Skip(1))
		{
			int p = l.IndexOf(':');
			if (p > 0) entetes[l.Substring(0, p).Trim()] = l.Substring(p + 1).Trim();
		}
		int longueur = entetes.TryGetValue("Content-Length", out string cl) ? int.Parse(cl) : 0;
		while (lu.Length - (fin + 4) < longueur)
		{
			int n = flux.Read(tampon, 0, tampon.Length);
			if (n == 0) break;
			lu.Write(tampon, 0, n);
		}
		string corps = Encoding.UTF8.GetString(lu.GetBuffer(), fin + 4, (int)lu.Length - (fin + 4));

		string methode = demande[0];
		string cible = demande.Length > 1 ? demande[1] : "/";
		int q = cible.IndexOf('?');
		string chemin = q < 0 ? cible : cible.Substring(0, q);
		Dictionary<string, string> requete = Decoder(q < 0 ? "" : cible.Substring(q + 1));
		string hote = entetes.TryGetValue("Host", out string h) ? h : "127.0.0.1:" + ((IPEndPoint)flux.Socket.LocalEndPoint).Port;

		Reponse r = Router(methode, hote, chemin, requete, Decoder(corps));
		Console.WriteLine(methode + " " + hote + cible + " -> " + r.statut);
		string entete = "HTTP/1.1 " + r.statut + " " + (r.statut == 200 ? "OK" : r.statut == 403 ? "Forbidden" : "Not Found") + "\r\n"
			+ "Content-Type: " + r.type + "\r\nContent-Length: " + r.corps.Length + "\r\nConnection: close\r\n\r\n";
		flux.Write(Encoding.ASCII.GetBytes(entete));
		int morceau = debit > 0 && r.lent ? Math.Max(1, debit / 10) : r.corps.Length;
		for (int i = 0; i < r.corps.Length; i += morceau)
		{
			if (i > 0) Thread.Sleep(100);
			flux.Write(r.corps, i, Math.Min(morceau, r.corps.Length - i));
		}
	}

	static Reponse Router(string methode, string hote, string chemin, Dictionary<string, string> requete, Dictionary<string, string> form)
	{
		string etat = requete.GetValueOrDefault("state");
		if (chemin == Relais && methode == "POST")
		{
			if (etat == "GetCode") return GetCode(form.GetValueOrDefault("pseudo"));
			if (etat == "GetNom") return GetNom(form.GetValueOrDefault("key"));
			if (etat == "PostOnWall") return PostOnWall(form);
		}
		// Any name is signed in at once and answered with a text page, unlike the real Facebook
		// sign-in dialog, which needs an app id, asks the user to log in and redirects back with
		// the code.
		if (chemin == Connexion && methode == "GET" && etat != null)
			return SeConnecter(etat, requete.GetValueOrDefault("name") ?? nomParDefaut);
		if (methode != "GET")
			return Texte(404, "not found");
		string dernier = chemin.Substring(chemin.LastIndexOf('/') + 1);
		if (dernier == Catalogue)
			return ListeNiveaux("http://" + hote + chemin.Substring(0, chemin.Length - dernier.Length));
		string fichier = Path.Combine(dossier, Path.GetFileName(Uri.UnescapeDataString(dernier)));
		if (fichier.EndsWith(".unity3d") && File.Exists(fichier))
			return new Reponse(200, "application/octet-stream", File.ReadAllBytes(fichier)) { lent = true };
		return Texte(404, "not found");
	}

	// One <Level> per "<Name>.unity3d" file; Version is the text of "<Name>.version" if present, else 1.
	static Reponse ListeNiveaux(string base_)
	{
		XElement racine = new XElement("Levels");
		foreach (string f in Directory.GetFiles(dossier, "*.unity3d").OrderBy(x => x, StringComparer.Ordinal))
		{
			string nom = Path.GetFileNameWithoutExtension(f);
			string version = Path.ChangeExtension(f, ".version");
			racine.Add(new XElement("Level", new XAttribute("Name", nom),
				new XAttribute("Version", File.Exists(version) ? File.ReadAllText(version).Trim() : "1"),
				new XAttribute("URL", base_ + Uri.EscapeDataString(Path.GetFileName(f)))));
		}
		return Xml(200, racine);
	}

	// The sign-in page: state is "<device id>AskForCode"; the device gets a new code bound to the user.
	static Reponse SeConnecter(string etat, string nom)
	{
		string appareil = etat.EndsWith("AskForCode") ? etat.Substring(0, etat.Length - "AskForCode".Length) : etat;
		string code = Guid.NewGuid().ToString("N");
		int id;
		lock (verrou)
		{
			codeParAppareil[appareil] = code;
			nomParCode[code] = nom;
			if (!utilisateurs.Contains(nom)) utilisateurs.Add(nom);
			id = utilisateurs.IndexOf(nom) + 1;
		}
		Console.WriteLine("signed in: device=" + appareil + " name=" + nom + " id=" + id);
		return Texte(200, "signed in as " + nom);
	}

	static Reponse GetCode(string appareil)
	{
		lock (verrou)
			if (appareil != null && codeParAppareil.TryGetValue(appareil, out string code))
				return Xml(200, new XElement("Reponse", new XAttribute("code", code)));
		return Xml(403, new XElement("Reponse", new XAttribute("erreur", "device not signed in")));
	}

	static Reponse GetNom(string cle)
	{
		lock (verrou)
			if (cle != null && nomParCode.TryGetValue(cle, out string nom))
				return Xml(200, new XElement("Reponse", new XAttribute("Nom", nom), new XAttribute("Id", utilisateurs.IndexOf(nom) + 1)));
		return Xml(403, new XElement("Reponse", new XAttribute("erreur", "unknown key")));
	}

	static Reponse PostOnWall(Dictionary<string, string> form)
	{
		string ligne = string.Join(" ", new[] { "joueur", "idUser", "niveau", "enemies", "reputation", "time" }.Select(k => k + "=" + form.GetValueOrDefault(k)));
		int n;
		lock (verrou)
		{
			if (form.GetValueOrDefault("access_token") is not string code || !nomParCode.ContainsKey(code))
				return Xml(403, new XElement("Reponse", new XAttribute("erreur", "unknown access_token")));
			posts.Add(ligne);
			n = posts.Count;
		}
		Console.WriteLine("post " + n + ": " + ligne);
		return Xml(200, new XElement("Reponse", new XAttribute("post", n)));
	}

	// application/x-www-form-urlencoded (also the query string).
	static Dictionary<string, string> Decoder(string texte)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		foreach (string paire in texte.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int p = paire.IndexOf('=');
			string cle = p < 0 ? paire : paire.Substring(0, p);
			d[Uri.UnescapeDataString(cle.Replace('+', ' '))] = p < 0 ? "" : Uri.UnescapeDataString(paire.Substring(p + 1).Replace('+', ' '));
		}
		return d;
	}

	static int FinEntete(MemoryStream m)
	{
		byte[] b = m.GetBuffer();
		for (int i = 0; i + 3 < m.Length; i++)
			if (b[i] == '\r' && b[i + 1] == '\n' && b[i + 2] == '\r' && b[i + 3] == '\n') return i;
		return -1;
	}

	static Reponse Xml(int statut, XElement e) => new Reponse(statut, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(e.ToString()));
	static Reponse Texte(int statut, string t) => new Reponse(statut, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(t));

	class Reponse
	{
		public int statut; public string type; public byte[] corps; public bool lent;
		public Reponse(int s, string t, byte[] c) { statut = s; type = t; corps = c; }
	}
}
