/*
 * Holds one static instance of each of the ten table managers and loads them all in a fixed order
 * when Init runs; other code reads the tables through these static fields. Init has no guard of
 * its own, and each manager's LoadData throws on ids it already holds, so Init must run only once;
 * GameGate calls it only while isConfigInit is false.
 */
using UnityEngine;

namespace WelneLor
{
	public class LoadConfigData
	{
		/// <summary>
		/// The managers are built with empty collections when this class is first used, and they
		/// hold no rows until Init runs.
		/// </summary>
		public static Config_LevelManager _Config_LevelManager = new Config_LevelManager();
		public static Config_ItemManager _Config_ItemManager = new Config_ItemManager();
		public static Config_PartManager _Config_PartManager = new Config_PartManager();
		public static Config_ComposeManager _Config_ComposeManager = new Config_ComposeManager();
		public static Config_PlayerInfoManager _Config_PlayerInfoManager = new Config_PlayerInfoManager();
		public static Config_PropertyManager _Config_PropertyManager = new Config_PropertyManager();
		public static Config_TurntableManager _Config_TurntableManager = new Config_TurntableManager();
		public static Config_PropsManager _Config_PropsManager = new Config_PropsManager();
		public static Config_WordsManager _Config_WordsManager = new Config_WordsManager();
        public static Config_ShopManager _Config_ShopManager = new Config_ShopManager();

        public static void Init()
        {
			_Config_LevelManager.LoadData();
			_Config_ItemManager.LoadData();
			_Config_PartManager.LoadData();
			_Config_ComposeManager.LoadData();
			_Config_PlayerInfoManager.LoadData();
			_Config_PropertyManager.LoadData();
			_Config_TurntableManager.LoadData();
			_Config_PropsManager.LoadData();
			_Config_WordsManager.LoadData();
            _Config_ShopManager.LoadData();
        }
	}
}
