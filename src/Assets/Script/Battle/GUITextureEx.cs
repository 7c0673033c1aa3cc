/*
 * Draws a texture or material as a screen-space quad on a hidden GameObject of its own, which
 * Awake builds around a quad mesh shared by all instances. The property setters only store values
 * and raise a dirty flag. The next Update then calls Reflect once to push UVs, vertex colour and
 * material into the renderer. Every frame, Update places and scales the quad from the screen's
 * aspect ratio. Setting texture makes Reflect build a private material from the GameGUI shader,
 * which OnDestroy releases.
 */
using UnityEngine;

public class GUITextureEx:MonoBehaviour{
	GameObject obj=null;
	MeshFilter meshFilter=null;
	MeshRenderer meshRenderer=null;
	/// <summary>
	/// The first Awake builds this template quad. Reflect reads meshFilter.mesh, which gives each
	/// object its own copy, so per-object UVs and colours never reach this shared mesh.
	/// </summary>
	static Mesh mesh=null;
	
	public Material material{
		get{
			return mMaterial;
		}
		set{
			mMaterial=value;
			changed=true;
		}
	}
	public Vector2 position{
		get{
			return mPosition;
		}
		set{
			mPosition=value;
			changed=true;
		}
	}
	public float size{
		get{
			return mSize;
		}
		set{
			mSize=value;
			changed=true;
		}
	}
	public Rect texCoords{
		get{
			return mTexCoords;
		}
		set{
			mTexCoords=value;
			// Stored with y flipped so callers can give a top-left origin: y 0 with height 0.125
			// is stored as y 0.875. The getter returns the flipped value.
			mTexCoords.y=1-mTexCoords.y-mTexCoords.height;
			changed=true;
		}
	}
	public Color color{
		get{
			return mColor;
		}
		set{
			mColor=value;
			changed=true;
		}
	}
	public float depth{
		get{
			return mDepth;
		}
		set{
			mDepth=value;
			changed=true;
		}
	}
	
	public Texture	mTexture;
	public Texture	texture{
		get{
			return mTexture;
		}
		set{
			mTexture=value;
			changed=true;
			// Tells Reflect to rebuild the material around the new texture.
			texchanged=true;
		}
	}
	
	static public GUITextureEx CreateGUIMaterial(GameObject obj,Material material,Vector2 position,float size,Rect texCoords,float depth=0.5f){
		GUITextureEx guiMaterial=obj.AddComponent<GUITextureEx>();
		guiMaterial.material=material;
		guiMaterial.position=position;
		guiMaterial.size=size;
		guiMaterial.texCoords=texCoords;
		guiMaterial.depth=depth;
		return guiMaterial;
	}
	static public GUITextureEx CreateGUITexture(GameObject obj,Texture tex,Vector2 position,float size,Rect texCoords,float depth=0.5f){
		GUITextureEx guiMaterial=obj.AddComponent<GUITextureEx>();
		guiMaterial.texture=tex;
		guiMaterial.position=position;
		guiMaterial.size=size;
		guiMaterial.texCoords=texCoords;
		guiMaterial.depth=depth;
		return guiMaterial;
	}
	
	Vector2	mPosition=Vector2.zero;
	float	mSize=0.5f;
	Rect	mTexCoords=Rect.MinMaxRect(0,0,1,1);
	Color 	mColor=Color.white;
	float	mDepth=0.5f;
	bool	changed=false;
	bool	texchanged=false;
	Material mMaterial=null;
	/// <summary>
	/// UV order matches Awake's vertices: vertex (1,1) gets the rect's top-right UV and (-1,-1) its
	/// bottom-left.
	/// </summary>
	void Reflect(){
		meshFilter.mesh.uv=new Vector2[]{
			new Vector2(texCoords.xMax,texCoords.yMax),
			new Vector2(texCoords.xMax,texCoords.yMin),
			new Vector2(texCoords.xMin,texCoords.yMax),
			new Vector2(texCoords.xMin,texCoords.yMin)};
			
		meshFilter.mesh.colors=new Color[]{
			color,
			color,
			color,
			color};
			
		// Only a texture change rebuilds the material, and the previous material is destroyed
		// first.
		if(texchanged){
			if(mMaterial!=null)Destroy(mMaterial);
			mMaterial=new Material((Shader)Resources.Load("General/res/Graphics/Shaders/GameGUI"));
			mMaterial.mainTexture=mTexture;
		}
		meshRenderer.sharedMaterial=material;
	}
	
	void Awake(){
		obj=new GameObject("guiMaterial");
		obj.hideFlags=HideFlags.HideInHierarchy;
		obj.layer=8;
		if(mesh==null){
			mesh=new Mesh();
			mesh.vertices=new Vector3[]{
				new Vector3(1,1),
				new Vector3(1,-1),
				new Vector3(-1,1),
				new Vector3(-1,-1)};
			mesh.uv=new Vector2[4];
			// Two triangles, 0-1-2 and 3-2-1, cover the square.
			mesh.triangles=new int[]{
				0,1,2,3,2,1};
		}
		meshFilter=obj.AddComponent<MeshFilter>();
		meshFilter.sharedMesh=mesh;
		meshRenderer = obj.AddComponent<MeshRenderer>();
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;
		meshRenderer.sharedMaterial = null;
		meshRenderer.useLightProbes=false;
		// Stays hidden until Update finds a material with a main texture.
		meshRenderer.enabled=false;
	}
	void Update(){
		if(changed){
			Reflect();
			texchanged=false;
			changed=false;
		}
		obj.renderer.enabled=(material!=null)&&(material.mainTexture!=null);
		if(obj.renderer.enabled){
			float screenWidth=Screen.width;
			float screenHeight=Screen.height;
			float width=material.mainTexture.width*texCoords.width;
			float height=material.mainTexture.height*texCoords.height;
			// x in 0..1 maps to -aspect..aspect and y in 0..1 maps to 1..-1, so position (0,0) is
			// the top-left corner. A larger depth gives a smaller z.
			obj.transform.position=new Vector3((position.x*2-1)*screenWidth/screenHeight,1-position.y*2,1-depth);
			// Scale follows the cell's pixel size. A 64x32 cell on an 800x600 screen passes
			// 38400>25600, giving scale (1.33,0.67,1)*size.
			obj.transform.localScale=((width*screenHeight>height*screenWidth)?
				new Vector3(1,height/width,1)*screenWidth/screenHeight:
				new Vector3(width/height,1,1))*size;
		}
	}
	
	void OnEnable(){
		if(obj!=null){
			obj.SetActiveRecursively(true);
		}
	}
	void OnDisable(){
		if(obj!=null){
			obj.SetActiveRecursively(false);
		}
	}
	void OnDestroy(){
		Destroy(obj);
		if(meshFilter!=null)Destroy(meshFilter.mesh);
		// A material built for a texture belongs to this object; an assigned material is left
		// alone.
		if(mTexture!=null)Destroy(mMaterial);
		
	}
}
