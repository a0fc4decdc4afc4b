/*
 * Stores an audio name with an integer flag, plus shared static flag values and channel indices.
 */
using UnityEngine;

namespace Velroren {
	public class AudioTable {
	    public string name ; //呼び込む音楽の名前
	    public int flg ; 
		//音楽を呼びだすときに使うフラグです

	    public  AudioTable (string _name, int _flg) {
		//コンストラクタ
	        name = _name ;
	        flg = _flg ;
	    }

		//何も書いてない音楽を呼び込んだ時に使う。
	    public static readonly int AFLG_NULL = 0;
		//効果音を呼び込む時に使う
	    public static readonly int AFLG_SE   = 1;
		//BGMを呼び込む時に使う
	    public static readonly int AFLG_BGM  = 2;
	    public static readonly int AFLG_VOI  = 3;

	    public static readonly int CH_BGM = 0;

	    public static readonly int CH_SE = 1;
	    public static readonly int CH_SE_MAX = 3;
	    /// <summary>
	    /// With CH_SE 1 and CH_SE_MAX 3 this is 4, the first index after the effect range.
	    /// </summary>
	    public static readonly int CH_ZIN = CH_SE + CH_SE_MAX;
	}
}
