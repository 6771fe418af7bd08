/// <summary>
/// How the app is used: on the phone alone, with the paper model, with AR on paper or with haptic AR,
/// or in free mode. Held by GameManager.featureLevel.
/// </summary>
public enum FeatureLevel { SmartphoneOnly, PaperModel, PaperAR, HapticAR, FreeMode }
