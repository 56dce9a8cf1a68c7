/*
 * Draws one icon per active quest along the top-right edge of the main camera's view and refreshes
 * its text every frame. Update compares its own quest copy with QuestManager's active list. When
 * the counts differ and no icons exist, it copies the list and builds the icons. Otherwise it
 * finds quests missing from the active list, puts a pooled check icon on theirs, hides their text,
 * drops them and plays a sound. quests and activeIcons are parallel lists: index i in one matches
 * index i in the other, and both the removal loop and the IndexOf lookup depend on that.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestGUI : MonoBehaviour {
	
	List<GameObject> activeIcons = new List<GameObject>();
	/// <summary>
	/// A copy, not a reference, so removals in QuestManager show up as a count difference.
	/// </summary>
	List<Quest> quests = new List<Quest>();
	
	public Vector2 iconOffset = new Vector2(6.3f, 0);
	public float iconZPos = -2;
	
	public string preStatus = "LOC_QUEST_STATUS_PRE";
	public string postStatus = "LOC_QUEST_STATUS_POST";
	
	public Vector2 margin = new Vector2(0.1f, 0.1f);
	
	/// <summary>
	/// The quest display is switched off in the "Tutorial" level and on in every other level.
	/// </summary>
	void OnLevelWasLoaded(){
		if(Application.loadedLevelName == "Tutorial")
			this.enabled = false;
		else 
			this.enabled = true;
	}
	
	void Update(){
		
		if(quests.Count != MonoSingleton<QuestManager>.Instance.ActiveQuests.Count){
			if(activeIcons.Count<=0){
				quests = new List<Quest>(MonoSingleton<QuestManager>.Instance.ActiveQuests.ToArray());
				DrawQuestIcons();
			}
			else{
				for(int i = 0; i < quests.Count; i++){
					if(!MonoSingleton<QuestManager>.Instance.ActiveQuests.Contains(quests[i])){
						GameObject check = MonoSingleton<ObjectPool>.Instance.Take(
							MonoSingleton<QuestManager>.Instance.CheckIcon);
						// The check icon is parented to the old icon, which leaves the list here
						// but is not destroyed by this code, so it stays on screen.
						check.transform.parent = activeIcons[i].transform;
						check.transform.position = activeIcons[i].transform.position;
						Vector3 p = check.transform.position;
						p.z-=0.1f;
						check.transform.position = p;
						foreach(TextMesh tm in activeIcons[i].GetComponentsInChildren<TextMesh>()){
							tm.renderer.enabled = false;
						}
						activeIcons.RemoveAt(i);
						quests.RemoveAt(i);
						// Stepping i back after RemoveAt keeps the element that slid into slot i
						// from being skipped.
						i--;
						
						MonoSingleton<SoundManager>.Instance.Play("QuestCompleted");					
					}
				}
			}
		}
		
		foreach(Quest q in quests){
			TextMesh[] tms = activeIcons[quests.IndexOf(q)].GetComponentsInChildren<TextMesh>();
			foreach(TextMesh tm in tms){
				tm.text = string.Empty;
				if(tm.name == "timer"){
					foreach(Renderer r in tm.GetComponentsInChildren<Renderer>())
						r.enabled = q.Timer>0 ? true : false;
					tm.text += Mathf.RoundToInt(q.Timer).ToString();
				}
				else if(tm.name == "amount" && q.Amount != 0){
					if(preStatus != string.Empty){
						string stat = MonoSingleton<LocalisationManager>.Instance.LocalisedText(preStatus);
						// Localised lines that come back empty or "INVALID" are left out.
						if(stat != string.Empty && stat != "INVALID"){
							tm.text += stat;
							tm.text += "\n";
						}
					}
					// Example: Amount 10 and CurrentAmount 3 show 7, with the pre line above and
					// the post line below when present.
					tm.text += (q.Amount - q.CurrentAmount).ToString();
					
					if(postStatus != string.Empty){
						string stat = MonoSingleton<LocalisationManager>.Instance.LocalisedText(postStatus);
						if(stat != string.Empty && stat != "INVALID"){
							tm.text += "\n";
							tm.text += stat;
						}	
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds all icons. Each starts at the camera's top-right corner: x plus orthographicSize
	/// times aspect (half the view width), y plus orthographicSize. Example: size 5 and aspect 1.6
	/// give a corner 8 right and 5 up.
	/// </summary>
	void DrawQuestIcons(){
		activeIcons = new List<GameObject>();
		foreach(Quest q in quests){
			Vector3 p = Camera.main.transform.position;
			p.z = iconZPos;
			p.x += Camera.main.orthographicSize*Camera.main.aspect;
			p.y += Camera.main.orthographicSize;
			
			GameObject icon = null;
			
			if(q.Icon != null){
				// A quest's own icon wins over the per-type default icons.
				icon = Instantiate(q.Icon) as GameObject;
			}
			else if(q.Type == Quest.QuestType.Kill)
				icon = Instantiate(MonoSingleton<QuestManager>.Instance.KillIcon) as GameObject;
			else if(q.Type == Quest.QuestType.Distance)
				icon = Instantiate(MonoSingleton<QuestManager>.Instance.DistanceIcon) as GameObject;
			else if(q.Type == Quest.QuestType.Gold)
				icon = Instantiate(MonoSingleton<QuestManager>.Instance.GoldIcon) as GameObject;
			else if(q.Type == Quest.QuestType.RageLevel)
				icon = Instantiate(MonoSingleton<QuestManager>.Instance.RageIcon) as GameObject;
			else if(q.Type == Quest.QuestType.GodMode)
				icon = Instantiate(MonoSingleton<QuestManager>.Instance.GodIcon) as GameObject;
			
			
			// Shift left by half the icon width plus margin, and down by margin plus the full icon
			// height.
			p.x -= VisibilityHelper.GetRootXSize(icon)/2 + margin.x;
			p.y -= margin.y + VisibilityHelper.GetRootYSize(icon);
			
			//custom offset
			p.x -= iconOffset.x;
			p.y += iconOffset.y;
			
			// Icons placed earlier push this one left by their widths plus margins, so icons line
			// up right to left.
			float offset = 0f;
			foreach(GameObject ico in activeIcons){
				offset += VisibilityHelper.GetRootXSize(ico) + margin.x;
			}
			p.x -= offset;
			
			icon.transform.position = p;
			// Parenting to the camera keeps the icons fixed on screen as the camera moves.
			icon.transform.parent = Camera.main.transform;
			activeIcons.Add(icon);
			
			//setup amount text
			GameObject amount = MonoSingleton<GuiManager>.Instance.CreateEmptyTextMesh();
			amount.name = "amount";
			TextMesh am = amount.GetComponent<TextMesh>();
			am.text = (q.Amount-q.CurrentAmount).ToString();
			am.anchor = TextAnchor.MiddleCenter;
			am.alignment = TextAlignment.Center;
			Vector3 ap = icon.transform.position;
			// Amount text sits half an icon height above the icon centre, 0.1 nearer the camera.
			ap.y += VisibilityHelper.GetRootYSize(icon)/2;
			ap.z -= 0.1f;
			amount.transform.position = ap;
			amount.transform.parent = icon.transform;
			amount.AddComponent<TextShadow>();
			
			//setup timer
			if(q.Duration > 0){
				GameObject timer = MonoSingleton<GuiManager>.Instance.CreateEmptyTextMesh();
				timer.name = "timer";
				TextMesh ti = timer.GetComponent<TextMesh>();
				ti.anchor = TextAnchor.MiddleCenter;
				// Brings the timer back down to the icon's centre height.
				ap.y -= VisibilityHelper.GetRootYSize(icon)/2;
				timer.transform.position = ap;
				timer.transform.parent = icon.transform;
				timer.AddComponent<TextShadow>();
			}
		}
	}
}
