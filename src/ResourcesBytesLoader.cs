/*
 * Displays an image stored as a bytes TextAsset under Resources on this object's renderer, and
 * keeps that renderer drawn just behind a UIPanel.
 */
using UnityEngine;
using Cross;
public class ResourcesBytesLoader : MonoBehaviour{
    public bool init;
	public string assetName;
	public Material material;
	
	public UIPanel uiPanel;
  
	[SerializeField] private Renderer _renderer;
	private Material _materialCopy;
	
    void Start(){
        // With init set, the stored asset name is loaded once at start.
        if (init){
            init = false;
            Set(assetName);
        }
    }
	

    void Update(){
        UpdateQueue();
    }

    public void Set(string name){
        assetName = name;
        TextAsset asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;

        // The previous material copy and its texture are destroyed before a new copy is made, so
        // each Set holds only one copy; a missing asset simply hides the object.
        if (asset != null){
            if (_materialCopy != null){
                if (_materialCopy.mainTexture != null) Destroy(_materialCopy.mainTexture);
                Destroy(_materialCopy);
            }
            _materialCopy = Instantiate(material) as Material;
            GetComponent<Renderer>().sharedMaterial = _materialCopy;
            GetComponent<Renderer>().sharedMaterial.mainTexture = TextureCustom.ToTexture2D(asset, FilterMode.Bilinear);

			gameObject.SetActive(true);
        } else {
			gameObject.SetActive(false);
		}
    }

    void UpdateQueue(){
        if (_renderer == null){
            _renderer = GetComponent<Renderer>();
        }

        // Skips while no renderer or panel is set, or while the panel reports 3000; otherwise the
        // queue sits one below the panel's, for example 3099 for a panel at 3100.
        if (_renderer == null || _renderer.material == null || uiPanel == null || uiPanel.startingRenderQueue == 3000) return;
        _renderer.material.renderQueue = uiPanel.startingRenderQueue - 1;
    }
}
