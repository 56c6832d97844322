// Stand-in for Forge3D's F3DFXType: the weapon kinds the game's cars fire.
public enum F3DFXType { SoloGun, Vulcan }
