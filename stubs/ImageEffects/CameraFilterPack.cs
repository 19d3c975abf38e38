// Stand-in for Camera Filter Pack's camera effect components: the game only switches them on and off (nothing is drawn).
using UnityEngine;

public class CameraFilterPack_TV_Vignetting : MonoBehaviour { }

public class CameraFilterPack_TV_ARCADE : MonoBehaviour { }

public class CameraFilterPack_TV_Old_Movie_2 : MonoBehaviour { }

public class CameraFilterPack_Drawing_Toon : MonoBehaviour { }

public class CameraFilterPack_Colors_Adjust_ColorRGB : MonoBehaviour { }

public class CameraFilterPack_Vision_Aura : MonoBehaviour { }
