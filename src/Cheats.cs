/*
 * Holds three inspector-set switches, each exposed read-only through a matching property on the
 * shared singleton instance.
 */
using UnityEngine;

public class Cheats : MonoSingleton<Cheats> {
	public bool bashEveryGate = false;
	public bool noRageDecay = false;
	public bool dontDie = false;
	
	public bool BashEveryGate{
		get{ return bashEveryGate; }
	}
	
	public bool NoRageDecay{
		get{ return noRageDecay; }
	}
	
	public bool DontDie{
		get{ return dontDie; }
	}
}
