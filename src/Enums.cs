/// <summary>
/// Value sets for scene and word data. Their integer values pick music clips, fonts or animator
/// modes.
/// </summary>
public enum Musics { None, MainTheme, School, Nightclub, Hospital }

public enum FillingType { Text, Image }
public enum FontType { Courgette, PermanentMarker, PoiretOne, ShadowsIntoLight, VT323 }
public enum ApparitionType { Growing, Fading, FadingMove }
public enum DisparitionType { Shrink, Fading, FadingMove, None }
public enum WordType { Neutral, Floaty, FloatyReverse, Shaky, Bumpy }
