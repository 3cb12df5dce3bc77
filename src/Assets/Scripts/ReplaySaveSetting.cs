public enum ReplaySaveSetting { Off, Small, All, ReplaySaveSettingMax }
