/*
 * Fades the colours of every material under this object through timed steps. Start gathers the
 * renderers and sizes a saved-colour table per step, renderer and material. Each frame a due step
 * uses _TintColor when present, else _Color, and skips materials with neither. It saves the
 * current colour on its first frame, then blends toward r, g, b, a over time.
 */
using UnityEngine; 
 
//基準となる
[System.Serializable]
public class ColSet
{
	public int r;//赤
	public int g;//緑
	public int b;//青
	public int a;//不透明度
	public float time;
	/// <summary>
	/// Seconds after Start. No req_efe_delay is added here.
	/// </summary>
	public float wait;
}
[System.Serializable]
public class col_set : MonoBehaviour
{
	public ColSet[] c_set;
	Renderer[] ren;
	bool[] fset_flg;
	bool[] end_flg;
	/// <summary>
	/// Start colours indexed by step, renderer and material, so each step blends from the colours
	/// present when it began.
	/// </summary>
	Color[][][] kp_col;
	float act_time;
	int tbl_len = 0;
	int r_len = 0;

	void Start()//最初に呼ばれるもの
	{
		act_time = 0;
		ren = gameObject.GetComponentsInChildren<Renderer>();
		r_len = ren.Length;
		tbl_len = c_set.Length;
		kp_col = new Color[tbl_len][][];
		for (int i = 0;i < tbl_len;i++)
		{
			kp_col[i] = new Color[r_len][];
			for (int l = 0;l < r_len;l++)
			{
				kp_col[i][l] = new Color[ren[l].materials.Length];
			}
		}

		fset_flg = new bool[tbl_len];
		end_flg = new bool[tbl_len];
	}
	void Update()//毎フレーム呼ばれるもの
	{
		int i,l,max,max2;
		float lerp;
		Color col = new Color(0.0f,0.0f,0.0f,0.0f);
		for (i = 0;i < tbl_len; i++)
		{
			if (c_set[i].wait <= act_time && end_flg[i] == false)
			{

				// For example, wait 1, time 2 and act_time 2.5 give lerp 0.75.
				lerp = c_set[i].time != 0 ? (act_time - c_set[i].wait)/c_set[i].time : 1.0f;
				if (lerp >= 1.0f)
				{
					lerp = 1.0f;
					end_flg[i] = true;
				}
				for (l = 0;l < r_len;l++)
				{
						
					max = ren[l].materials.Length;
					for (max2 = 0;max2 < max;max2++)
					{
						int goto_flg = 0;
						string prop_name = "_TintColor";
						if (ren[l].materials[max2].HasProperty("_TintColor"))
						{
							col = ren[l].materials[max2].GetColor("_TintColor");
						}else
						if (ren[l].materials[max2].HasProperty("_Color"))
						{
							col = ren[l].materials[max2].GetColor("_Color");
							prop_name = "_Color";
						}else
						{
							goto_flg = 1;
						}
						if (goto_flg == 0)
						{
							if (fset_flg[i] == false)
							{
								kp_col[i][l][max2] = col;
							}
							// The 0 to 255 values are divided by 255, e.g. 128 gives about 0.502.
							// The write goes to the same property the colour was read from.
							ren[l].materials[max2].SetColor(prop_name,Color.Lerp(kp_col[i][l][max2],new Color((float)c_set[i].r/255.0f,(float)c_set[i].g/255.0f,(float)c_set[i].b/255.0f,(float)c_set[i].a/255),lerp));
						}
					}
				}
				// Set after the first pass over all renderers, so start colours are saved only
				// once per step.
				fset_flg[i] = true;
			}
		}
		act_time += Time.deltaTime ;
	}
}
