/*
 * Adds to gameSystem a nested class that holds the state of one input key. It holds three
 * gameSystem.KATAMUKI objects, a long key value, two int values and several x/y/z groups of short
 * values. It also declares a private delegate type that takes a gameSystem.GameLib.
 */
using UnityEngine;
using System;
public partial class gameSystem
{
	public class KATAMUKI_KEY
	{
		public gameSystem.KATAMUKI _katamuki_key_pos;
		public gameSystem.KATAMUKI _katamuki_key_pos_old;
		public gameSystem.KATAMUKI _katamuki_key_move_spd;
		public long _katamuki_key;
		public int _key_asobix;
		public int _key_asobiy;
		public short base_degx;
		public short base_degy;
		public short base_degz;
		public short nor_degx;
		public short nor_degy;
		public short nor_degz;
		public short now_degx;
		public short now_degy;
		public short now_degz;
		public short mv_degx;
		public short mv_degy;
		public short mv_degz;
		public short spd_degx;
		public short spd_degy;
		public short spd_degz;
		public short _katamuki_power_right_left;
		public short _katamuki_power_up_down;
		/// <summary>
		/// Creates the three KATAMUKI objects so they are non-null once constructed. The numeric
		/// fields start at zero.
		/// </summary>
		public KATAMUKI_KEY()
		{
			this._katamuki_key_pos = new gameSystem.KATAMUKI();
			this._katamuki_key_pos_old = new gameSystem.KATAMUKI();
			this._katamuki_key_move_spd = new gameSystem.KATAMUKI();
		}
	}
	private delegate void Delegate(gameSystem.GameLib app);
}
