/*
 * Shows in-game messages: a pause info panel, floating loot and info texts, an IMGUI game-over
 * label and a showcase of a newly unlocked enemy. Start loads the GUISkin whose font
 * CreateEmptyTextMesh and OnGUI rely on, so both need Start to have run first. Pooled or new
 * objects are placed relative to the main camera or a target object, and most keep their own z so
 * their depth is unchanged. ShowUnlockedEnemy is called from GameManager's game-over sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiManager : MonoSingleton<GuiManager>
{
	[Serializable]
	public class LootMessageVector
	{
		public LootMessage message;
		public Vector3 offset;
	}

	GUISkin skin;
	
	bool gameOver;

	string gameOverString;

	bool godMode;

	public GameObject lootMessage;

	public GameObject goldGui;
	public GameObject healthGui;

    public GameObject infoObject;

	List<LootMessageVector> messages = new List<LootMessageVector>();

    public GameObjectGameObjectPair[] unlockedEnemyInfos;

	void Start()
	{
		skin = Resources.Load("AngrySkin") as GUISkin;
	}

    public void PauseInfo(string info)
    {
        // Setting the time scale to zero freezes time-based play until something sets it back.
        Time.timeScale = 0;
        GameObject ob = MonoSingleton<ObjectPool>.Instance.Take(infoObject);
        Vector3 p = ob.transform.position;
        p.x = Camera.main.transform.position.x;
        p.y = Camera.main.transform.position.y;
        ob.transform.position = p;

        // The text goes to the first TextMesh whose parent has no PauseInfoOK, so the confirm
        // label is left untouched.
        foreach(TextMesh m in ob.GetComponentsInChildren<TextMesh>())
        {
            if(!m.transform.parent.GetComponent<PauseInfoOK>())
            {
                m.text = info;
                break;
            }
        }
    }

	void Update()
	{
        if(GameManager.Instance.Running && messages.Count > 0)
        {
        }
	}

	void OnGUI()
	{
		GUI.skin = skin;

		if(gameOver)
		{
			// Integer division: at 1024x768 the label is 256x192, with its left edge at 384 and
			// its top at 192, a quarter of the height.
			float guiWidth = Screen.width / 4;
			float guiHeight = Screen.height / 4;
			
			Rect gameOverRect = new Rect(Screen.width / 2 - guiWidth / 2f, Screen.height / 8 * 2, guiWidth, guiHeight);
			
			GUI.Label(gameOverRect, gameOverString);
		}

		if(GameManager.Instance.Running)
		{
		}
	}

	public void ShowGameOver(string s)
	{
		gameOver = true;
		gameOverString = s;
	}

	public void SetGodMode(bool mode)
	{
		godMode = mode;
	}

    public void ShowInfo(string s)
    {
        GameObject text = CreateEmptyTextMesh();
        text.GetComponent<TextMesh>().text = s;
		// Placed at the upper collider edge of the player's mob, keeping the text's own depth.
		Vector3 pos = VisibilityHelper.PosAtUpperColliderEdge(MonoSingleton<MovementManager>.Instance.PlayerMob.gameObject);
		pos.z = text.transform.position.z;
        text.transform.position = pos;
    }

	public void ShowGoldLootMessage(int amount)
	{
		ShowLootMessage(LootMessage.LootMessageType.Gold, amount, goldGui);
	}

    public void ShowHealthLootMessage(LootMessage.LootMessageType type, int amount)
    {
        if(type == LootMessage.LootMessageType.Health)
        {
            ShowLootMessage(LootMessage.LootMessageType.Health, amount, healthGui);
        }
        else if(type == LootMessage.LootMessageType.PlayerDamage)
        {
            ShowLootMessage(LootMessage.LootMessageType.PlayerDamage, amount, healthGui);
        }
    }

	public void ShowLootMessage(LootMessage.LootMessageType type, int amount, GameObject parent)
	{
		LootMessageVector listElement = new LootMessageVector();
		listElement.message = MonoSingleton<ObjectPool>.Instance.Take(lootMessage).GetComponent<LootMessage>();
		listElement.message.ConfigMessage(type, amount);

        Vector3 targetPos;
        // Gold, health and player-damage messages sit at the target's upper edge; any other type
        // uses the upper collider edge.
        if (type == LootMessage.LootMessageType.Gold || type == LootMessage.LootMessageType.Health || type == LootMessage.LootMessageType.PlayerDamage) 
		{
            targetPos = VisibilityHelper.PosAtUpperEdge(parent);
		} 
		else 
		{
            targetPos = VisibilityHelper.PosAtUpperColliderEdge(parent);
        }

		targetPos.z = listElement.message.transform.position.z;
		listElement.message.transform.position = targetPos;
		// Parenting makes the message follow the target as it moves.
		listElement.message.transform.parent = parent.transform;
	}

    public GameObject CreateEmptyTextMesh()
    {
        // The new text uses the skin's font and material and carries a SelfDestruct component; its
        // z is fixed at -2, at the camera's x and y.
        GameObject info = new GameObject("InfoText");
        info.AddComponent<MeshRenderer>();
        info.renderer.material = skin.font.material;
        TextMesh tMesh = info.AddComponent<TextMesh>();
        tMesh.characterSize = 0.05f;
        tMesh.font = skin.font;
        tMesh.fontSize = 50;
        info.AddComponent<SelfDestruct>();

        Vector3 p = Camera.main.transform.position;
        p.z = -2;

        info.transform.position = p;
        return info;

    }

    public void ShowUnlockedEnemy(GameObject enemy)
    {
        GameObject tutPrefab = null;
        
        foreach (GameObjectGameObjectPair pairs in unlockedEnemyInfos)
        {
            // Matched by object name, so the passed enemy's name must equal the paired object's
            // name; with no match an error is logged and nothing is shown.
            if(pairs.gameObject1.name == enemy.name)
            {
                tutPrefab = pairs.gameObject2;
                break;
            }
        }

        if(tutPrefab == null)
        {
            Debug.LogError("No valid UnlockedEnemy Object found");
            return;
        }

        GameObject ui = (GameObject)Instantiate(tutPrefab);
        Vector3 pos = Camera.main.transform.position;
        pos.z = ui.transform.position.z;
        // The panel keeps its prefab y and z and only takes the camera's x.
        pos.y = ui.transform.position.y;
        ui.transform.position = pos;
        // The copied enemy loses its movement, mob and depth components so it stays still as a
        // display inside the panel.
        GameObject enemShow = (GameObject)Instantiate(enemy);
        if(enemShow.GetComponent<VerticalMovement>())
              Destroy(enemShow.GetComponent<VerticalMovement>());
        if(enemShow.GetComponent<HorizontalMovement>())
              Destroy(enemShow.GetComponent<HorizontalMovement>());
        if(enemShow.GetComponent<EnemyMob>())
            Destroy(enemShow.GetComponent<EnemyMob>());
        if(enemShow.GetComponent<AdjustDepth>())
            Destroy(enemShow.GetComponent<AdjustDepth>());
        enemShow.transform.position = pos;
        enemShow.transform.parent = ui.transform;
    }
}
