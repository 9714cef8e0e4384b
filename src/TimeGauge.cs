public class TimeGauge : UnityEngine.MonoBehaviour {}
