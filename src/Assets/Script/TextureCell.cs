/*
 * Shows one cell of a grid-divided texture on the object's mesh by rewriting its UVs, and tints
 * the mesh through vertex colours. Other components set the grid size and cell; Update rebuilds
 * only when these differ from the last applied values.
 */
using UnityEngine;

[AddComponentMenu("Texture/TextureCell")]
public class TextureCell : MonoBehaviour {
	const bool USE_PROPERTY_BLOCK=false;
	Mesh mesh;
	Vector2[] uvs;
	int preVerticalCount=1;
	int preHorizontalCount=1;
	int preVerticalIndex=0;
	int preHorizontalIndex=0;
	Color preColor=Color.white;
	
	public int verticalCount=1;
	public int horizontalCount=1;
	public int verticalIndex=0;
	public int horizontalIndex=0;
	public Color color=Color.white;
	
	MaterialPropertyBlock block;
	
	/// <summary>
	/// Row-major cell number: with 4 columns and 4 rows, 6 sets column 2 and row 1, and reading
	/// gives back 1*4+2 = 6; values past the grid wrap.
	/// </summary>
	public int index{
		set{
			horizontalIndex=value%horizontalCount;
			verticalIndex=(value/horizontalCount)%verticalCount;
		}
		get{
			return verticalIndex*horizontalCount+horizontalIndex;
		}
	}
	
	static public TextureCell Attach(GameObject obj){
		TextureCell textureCell=obj.GetComponent<TextureCell>();
		if(textureCell==null){
			return obj.AddComponent<TextureCell>();
		}
		return textureCell;
	}

	/// <summary>
	/// Maps each base UV into the chosen cell, with row 0 at the top: for 2 rows, row 0 maps v from
	/// 0..1 to 0.5..1.
	/// </summary>
	void ReflectVertex(){
		if(mesh!=null){
			Vector2[] mUvs=new Vector2[uvs.Length];
			for(int i=0;i<uvs.Length;i++){
				mUvs[i]=new Vector2(
					(horizontalIndex+uvs[i].x)/horizontalCount,
					1+(uvs[i].y-verticalIndex-1)/verticalCount);
			}
			mesh.uv=mUvs;
		}
	}
	void ReflectColor(){
		if(mesh!=null){
			Color[] mColors=new Color[uvs.Length];
			for(int i=0;i<uvs.Length;i++){
				mColors[i]=color;
			}
			mesh.colors=mColors;
		}
	}
	
	void Reflect(){
		block.AddColor("_Color",color);
		block.AddVector("_MainTex_ST",new Vector4(1.0f/horizontalCount,1.0f/verticalCount,(float)horizontalIndex/horizontalCount,1-(verticalIndex+1f)/verticalCount));
		renderer.SetPropertyBlock(block);
	}
		
	void Start () {
		// Resets the shared material's tiling so only the mesh UVs choose the cell; this affects
		// every renderer sharing that material.
		renderer.sharedMaterial.mainTextureOffset=Vector2.zero;
		renderer.sharedMaterial.mainTextureScale=Vector2.one;
		mesh=gameObject.GetComponent<MeshFilter>().mesh;
		if(mesh!=null){
			// Base UVs are pulled 0.005 in from each edge, so sampling stays just inside the cell
			// borders.
			float span=0.005f;
			uvs=mesh.uv;
			for(int i=0;i<uvs.Length;i++){
				float u=uvs[i].x;
				if(u<span){
					u=span;
				}
				if(u>1-span){
					u=1-span;
				}
				float v=uvs[i].y;
				if(v<span){
					v=span;
				}
				if(v>1-span){
					v=1-span;
				}
				uvs[i]=new Vector2(u,v);
			}
			ReflectVertex();
		}
		// Records what was applied, so Update rebuilds only on later changes.
		preVerticalCount=verticalCount;
		preHorizontalCount=horizontalCount;
		preVerticalIndex=verticalIndex;
		preHorizontalIndex=horizontalIndex;
	}
	void Update () {
		if(preVerticalCount!=verticalCount
			||preHorizontalCount!=horizontalCount
			||preVerticalIndex!=verticalIndex
			||preHorizontalIndex!=horizontalIndex){
			ReflectVertex();
			preVerticalCount=verticalCount;
			preHorizontalCount=horizontalCount;
			preVerticalIndex=verticalIndex;
			preHorizontalIndex=horizontalIndex;
		}
		// preColor starts white, so a color left white never writes vertex colours.
		if(preColor!=color){
			ReflectColor();
			preColor=color;
		}
	}
}
