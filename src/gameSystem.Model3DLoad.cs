using UnityEngine;

public partial class gameSystem {

	//---------------------------------------------------------------------------
	// モデルの読み込み
	//---------------------------------------------------------------------------
	/// <summary>
	/// Loads the model fbx_name into slot no, from its data bundle when get_data_bundle_name names
	/// one that opens, else from Resources. The model already in the slot under the same name
	/// (keep_read_fbx_name) is kept; any other is destroyed first, with whatever is parented to it.
	/// </summary>
	private void fbx_data_read(int no, string fbx_name)
	{
		if (cobj_data_obj[no] != null && keep_read_fbx_name[no] == fbx_name) {
			return;
		}
		if (cobj_data_obj[no] != null) {
			Destroy(cobj_data_obj[no]);
			cobj_data_obj[no] = null;
		}
		Object res = null;
		string bdl_exist = get_data_bundle_name(fbx_name);
		AssetBundle assetBundle = (bdl_exist != null) ? AssetBundle.CreateFromFile(bdl_exist) : null;
		if (assetBundle != null) {
			res = assetBundle.Load(fbx_name);
			assetBundle.Unload(false);
		}
		if (res == null) {
			res = Resources.Load(fbx_name);
		}
		if (res != null) {
			cobj_data_obj[no] = (GameObject)Instantiate(res);
		}
		keep_read_fbx_name[no] = fbx_name;
	}

	//---------------------------------------------------------------------------
	// モデルの親子付け
	//---------------------------------------------------------------------------
	/// <summary>
	/// Hangs slot child_no at the origin of the node named node_name in slot obj_no (a shadow, a
	/// weapon in a hand), or at slot obj_no itself when it has no such node.
	/// </summary>
	private void obj_parent_set(int obj_no, int child_no, string node_name)
	{
		if (cobj_data_obj[obj_no] == null || cobj_data_obj[child_no] == null) {
			return;
		}
		Transform node = cobj_data_obj[obj_no].transform;
		foreach (Transform t in cobj_data_obj[obj_no].GetComponentsInChildren<Transform>()) {
			if (t.gameObject.name == node_name) {
				node = t;
				break;
			}
		}
		cobj_data_obj[child_no].transform.parent = node;
		cobj_data_obj[child_no].transform.localPosition = Vector3.zero;
		cobj_data_obj[child_no].transform.localRotation = Quaternion.identity;
	}

	//---------------------------------------------------------------------------
	// モデルのマテリアル設定
	//---------------------------------------------------------------------------
	/// <summary>
	/// Gives every material of slot obj_idx's renderers a makeMaterial material with texture
	/// tex_no and blend dblend; flg is its depth writing, as zsort_mode in req_flush. The additive
	/// parts (KasanMaterialChk) keep their own material.
	/// </summary>
	private void set_material(int obj_idx, int tex_no, int dblend, int flg, int reset_mode)
	{
		if (cobj_data_obj[obj_idx] == null) {
			return;
		}
		foreach (Renderer r in cobj_data_obj[obj_idx].GetComponentsInChildren<Renderer>()) {
			Material[] mats = r.materials;
			for (int i = 0; i < mats.Length; i++) {
				if (KasanMaterialChk(mats[i].name) == 0) {
					mats[i] = makeMaterial(0, flg, dblend, 1, 1, 0, 0, tex_no, reset_mode);
				}
			}
			r.materials = mats;
		}
	}

	// Play Games and the web view are the phone's: Binding stands in for them.
	private bool gpg_stat_chk() { return Binding.gpg_stat_chk(); }
	private void gpg_sign_in() { Binding.gpg_sign_in(); }
	private void gpg_sign_out() { Binding.gpg_sign_out(); }
	private void gpg_achievement_set(string identifier, float percent) { Binding.gpg_achievement_set(identifier, percent); }
	private void gpg_achievement_show() { Binding.gpg_achievement_show(); }
	private void webViewReq(string url, int ml, int mt, int mr, int md) { Binding.webViewReq(url, ml, mt, mr, md); }
	private void webViewExit() { Binding.webViewExit(); }
	private void webViewPageUp() { Binding.webViewPageUp(); }
	private void webViewPageDown() { Binding.webViewPageDown(); }
}
