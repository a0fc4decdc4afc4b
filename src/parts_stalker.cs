/*
 * Every frame, moves this object to the first child under the acting object named parts_name, so
 * it follows that part. It also copies the position into an attached Move component's trigger. If
 * no child matches, the position is left as it was.
 */
using UnityEngine; 
 
//今再生してもらっているモデルの腕等の部位に追従する
[System.Serializable]
public class parts_stalker : MonoBehaviour
{
	public string parts_name;
	Move ms;

 

	void Update()
	{
		if (Glb.Wk.game_system.now_act_ply_obj != null)
		{
			Transform[] trans =Glb.Wk.game_system.now_act_ply_obj.GetComponentsInChildren<Transform>();
			int l,max;
			max = trans.Length;
			for (l = 0; l < max; l++)
			{
				if (string.Compare(trans[l].gameObject.name,parts_name) == 0)
				{
					gameObject.transform.position = trans[l].gameObject.transform.position;
					break;
				}
			}
		}
		ms = (Move)gameObject.GetComponent("Move");
		if (ms != null)
		{
			ms.trigger =  gameObject.transform.position;
		}
			
	}
}
