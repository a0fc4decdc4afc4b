using UnityEngine;

public partial class gameSystem
{
	// The engine calls Start once the scene's objects ("Directional light", "Particle2") exist.
	void Start()
	{
		Glb.Wk.game_system = this;
		Glb.Wk.main_camear = camera;
		GSYS = this;
		gameLibWork = new GameLib();
		shared_data = new SHARED_DATA();

		set_screen_size();
		game_sys_init();

		image_set_tbl(10);
		if (auto_sign_in_chk() != 0)
		{
			gc_SignIn();
		}
	}

	void Update()
	{
		// Map images freed on pause come back one stage a frame, fonts first, before anything draws.
		if (map_img_set_cnt != 0 && map_img_set(gameLibWork) != 0)
		{
			map_img_set_cnt = map_img_set_cnt < Glb.Def.IMG_MAP_SET_HIJYOU ? map_img_set_cnt + 1 : 0;
		}

		not_flip_cnt_ctrl();
		req_init();
		g2d_req_init(layer_zoom[cam_layer]);

		game_exec();

		req_flush(0);
		req_end();

		switch (coroutine_make_flg)
		{
		case 1:
			coroutine_pha = 1;
			StartCoroutine(coroutine_map_res_read(gameLibWork));
			break;
		case 3:
			StartCoroutine(coroutine_data_download(gameLibWork));
			break;
		case 4:
			StartCoroutine(coroutine_data_chk(gameLibWork));
			break;
		}
		coroutine_make_flg = 0;

		if (GSYS.res_unload_req_flg != 0)
		{
			GSYS.res_unload_req_flg = 0;
			Resources.UnloadUnusedAssets();
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			gameLibWork.Pause_flg = 1;
			gameLibWork.suspendTime = currentTimeMillis();
			map_img_free(gameLibWork);
		}
		else
		{
			map_img_set_cnt = Glb.Def.IMG_MAP_SET_FONT;
		}
	}
}
