/*
 * At Start, puts this object at the world position of the first child under the acting object
 * whose name equals parts_name. It then copies that position into an attached Move component's
 * trigger.
 */
using UnityEngine; 
 
//動かしたいモデルにつける
[System.Serializable]
public class parts_pos_mov : MonoBehaviour
{
	public string parts_name;
	Move ms;

	void Start()
	{
		if (Glb.Wk.game_system.now_act_ply_obj != null)
		{
			Transform[] trans = Glb.Wk.game_system.now_act_ply_obj.GetComponentsInChildren<Transform>();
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
