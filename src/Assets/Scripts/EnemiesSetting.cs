public enum EnemiesSetting { Off, TurretsOnly, All, EnemiesSettingMax }
