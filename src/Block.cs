public class Block : UnityEngine.MonoBehaviour {}
