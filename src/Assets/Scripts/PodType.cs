using System;

[Serializable]
public enum PodType { ExtraLife, LoseALife, LaserFire, TripleShot, Backshot, AutoFire, Mines, ClearPowerups, OneShot, ReverseSteer, ReverseGravity, HighGravity, RepairDamage, SpiralFire, Invulnerability, Num }
