using UnityEngine;
using Fentedor.Guild;
/// <summary>
/// Loads the guild config when the scene starts, before any guild screen needs it.
/// </summary>
public class GuildSys : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GuildConfig.GetInstance().LoadGuildConfig();
	}
}
