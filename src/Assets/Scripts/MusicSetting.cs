public enum MusicSetting { Off, MenusOnly, All, MusicSettingMax }
