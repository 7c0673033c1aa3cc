/*
 * Draws a string as a screen-space text mesh built from a glyph atlas of 32 columns by 16 rows.
 * Setting any property marks the text as changed, and the next Update rebuilds the mesh once
 * through ReflectLeft or ReflectCenter. Both of those size the cell grid with GetCharCount and
 * fill the UVs from CharToTextureCoord. The mesh lives on a separate hidden GameObject created in
 * Awake. Update and the enable callbacks keep that object's placement, scale, visibility and
 * active state in step with this component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUITextEx : MonoBehaviour {
	/// <summary>
	/// Unparented, hidden object that carries the MeshFilter and MeshRenderer; OnDestroy destroys
	/// it together with this component.
	/// </summary>
	GameObject obj;
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;

	/// <summary>
	/// 1行あたりの文字数。
	/// </summary>
	const int maxline = 32;
	
	bool activate;
	/// <summary>
	/// Every property setter sets this, and Update clears it after rebuilding, so several changes
	/// in one frame cost a single rebuild.
	/// </summary>
	bool changed;
	
	#region Property Handling
	
	Material mMaterial;
	public Material material {
		get {
			return this.mMaterial;
		}
		set {
			this.mMaterial = value;
			this.changed = true;
		}
	}
	
	string mText=string.Empty;
	public string text {
		get {
			return this.mText;
		}
		set {
			this.mText = value;
			this.changed = true;
		}
	}
	
	Vector2 mPosition = Vector2.zero;
	public Vector2 position {
		get {
			return this.mPosition;
		}
		set {
			this.mPosition = value;
			this.changed = true;
		}
	}
	
	float mSize = 0.5f;
	public float size {
		get {
			return this.mSize;
		}
		set {
			this.mSize = value;
			this.changed = true;
		}
	}
	
	Color mColor = Color.white;
	public Color color {
		get {
			return this.mColor;
		}
		set {
			this.mColor = value;
			this.changed = true;
		}
	}
	
	float mDepth = 0.5f;
	public float depth {
		get {
			return this.mDepth;
		}
		set {
			this.mDepth = value;
			this.changed = true;
		}
	}
	
	bool mCentered = false;
	public bool centered {
		get {
			return this.mCentered;
		}
		set {
			this.mCentered = value;
			this.changed = true;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Adds the component to obj and loads the default font material from Resources. Depth is
	/// written to the backing field and skips the setter, but the earlier setters have already
	/// marked the text as changed.
	/// </summary>
	public static GUITextEx CreateGUIText (GameObject obj,
	                                       string text, Vector2 position, float size, float depth = 0.5f) {
		var guiTextEx = obj.AddComponent<GUITextEx>();
		guiTextEx.material = (Material)Resources.Load ("General/res/Graphics/Materials/DefaultFontMaterial");
		guiTextEx.text = text;
		guiTextEx.position = position;
		guiTextEx.size = size;
		guiTextEx.mDepth = depth;
		return guiTextEx;
	}
	
	/// <summary>
	/// テクスチャ内の文字位置からuvを求める。
	/// </summary>
	/// <returns>UV。</returns>
	static Vector2 CharToTextureCoord (char c) {
		// A character outside every range below keeps cell (0,0), the same cell as a space.
		Vector2 _coord = Vector2.zero;
		// Printable ASCII fills rows 0 to 2 in code order; for example 'A' (65) gives index 33,
		// which is column 1, row 1.
		if (' ' <= c && c < 128) {
			_coord = new Vector2((c-32) % maxline, (c-32) / maxline);
		} else if (12288 <= c && c < 12544) {
			_coord = new Vector2((c-12288) % maxline, (c-12288) / maxline + 3);
		} else if (8592 <= c && c < 8602) {
			_coord = new Vector2((c-8592) % maxline, (c-8592) / maxline + 11);
		} else if (c == 8229) {
			_coord = new Vector2(16, 11);
		} else if (c == 8230) {
			_coord = new Vector2(17, 11);
		} else if (c == 9829) {
			_coord = new Vector2(18, 11);
		} else if (c == 9834) {
			_coord = new Vector2(22, 11);
		}
		// Cell indices become fractions of the 32x16 atlas, and y is flipped so that row 0 is at
		// the top; 'A' ends at (1/32, 15/16), the top-left corner of its cell.
		_coord = Vector2.Scale (_coord, new Vector2(1/32f, 1/16f));
		_coord.y = 1 - _coord.y;
		
		return _coord;
	}
	
	/// <summary>
	/// 文字数と行数を返す。
	/// </summary>
	/// <returns>最大文字数と行数。</returns>
	KeyValuePair<int, int> GetCharCount (string text) {
		// Key is the widest line's count of non-control characters and Value is the number of
		// lines. Only '\n' splits lines, and other control characters are skipped without taking a
		// cell. An empty string gives (0, 1), and "ab\nc" gives (2, 2).
		int _nchar = 0;
		int _x = 0;
		int _nline = 1;
		for (int i=0; i<text.Length; i++) {
			char c = text[i];
			if (Char.IsControl (c)) {
				// 制御文字
				if (c == '\n') {
					// 改行
					_nchar = 0;
					_nline++;
				}
				continue;
			}
			
			_nchar++;
			if (_nchar>_x) {
				_x = _nchar;
			}
		}
		
		return new KeyValuePair<int, int>(_x, _nline);
	}
	
	public Vector2 GetTextExtent (string text) {
		// Width is one unit per character and height is 8/3 units per line, both multiplied by
		// size/32; with size 0.5, "ab\nc" gives (0.03125, about 0.083).
		float factor = size/32f;
		var count = GetCharCount (text);
		return new Vector2(count.Key, (float)count.Value * 8/3) * factor;
	}

	/// <summary>
	/// Builds the same mesh as ReflectLeft, but shifts the grid left by half the extent's width and
	/// up by half its height, so the text sits around the object's origin.
	/// </summary>
	void ReflectCenter () {
		var count = GetCharCount (this.text);

		// 各文字の座標
		Vector2 origin = GetTextExtent (this.text)/2;
		origin.x = - origin.x;
		
		Mesh _mesh = new Mesh();
		{
			// There is one quad per cell of the full width-by-lines grid, so shorter lines leave
			// trailing cells. Each quad's vertices run top-left, top-right, bottom-left,
			// bottom-right, and each cell is 1/32 wide and 1/16 tall.
			Vector3[] _v = new Vector3[count.Key*count.Value*4];
			for (int x=0; x<count.Key; ++x) {
				for (int y=0; y<count.Value; ++y) {
					int p = (y*count.Key+x)*4;
					Vector2 cellSize = new Vector2(1/32f, 1/16f);
					_v[p] = origin + Vector2.Scale(cellSize, new Vector2(x, -y));
					_v[p+1] = origin + Vector2.Scale(cellSize, new Vector2(x+1, -y));
					_v[p+2] = origin + Vector2.Scale(cellSize, new Vector2(x, -y-1));
					_v[p+3] = origin + Vector2.Scale(cellSize, new Vector2(x+1, -y-1));
				}
			}
			_mesh.vertices = _v;
			
			Color[] _c = new Color[_v.Length];
			for (int i=0; i<_c.Length; ++i) {
				_c[i] = this.color;
			}
			_mesh.colors = _c;
		}
		{
			// Each quad is split into triangles (0,1,3) and (2,0,3) over that vertex order.
			int[] _t = new int[count.Key*count.Value*6];
			for (int i=0; i<count.Key*count.Value; ++i) {
				_t[i*6+0] = i*4+0;
				_t[i*6+1] = i*4+1;
				_t[i*6+2] = i*4+3;
				_t[i*6+3] = i*4+2;
				_t[i*6+4] = i*4+0;
				_t[i*6+5] = i*4+3;
			}
			_mesh.triangles = _t;
		}
		{
			var nx = 0;
			var ny = 0;
			// Walks the text with the same rules as GetCharCount, so the character at line ny,
			// column nx lands on quad ny*width+nx; any cell that no character reaches keeps zero
			// UVs.
			Vector2[] _u = new Vector2[count.Key*count.Value*4];
			for (int i=0; i<this.text.Length; ++i) {
				char c = this.text[i];
				if (Char.IsControl (c)) {
					// 制御文字
					if (c == '\n') {
						// 改行
						nx = 0;
						ny++;
					}
					continue;
				}

				Vector2 uv = CharToTextureCoord (c);
				int p = (ny*count.Key+nx)*4;
				_u[p] = uv;
				_u[p+1] = uv + new Vector2(1/32f, 0);
				_u[p+2] = uv + new Vector2(0, -1/16f);
				_u[p+3] = uv + new Vector2(1/32f, -1/16f);

				nx++;
			}
			_mesh.uv = _u;
		}
		// The current mesh is destroyed before the new one is assigned, because a replaced Mesh is
		// not freed automatically.
		Destroy (this.meshFilter.mesh);
		this.meshFilter.mesh = _mesh;
		this.meshRenderer.sharedMaterial = this.material;
	}

	/// <summary>
	/// Builds the mesh with the grid's top-left corner at the holder's local origin.
	/// </summary>
	void ReflectLeft () {
		var count = GetCharCount (this.text);
		
		Mesh _mesh = new Mesh();

		// 各文字の座標
		{
			Vector3[] _v = new Vector3[count.Key*count.Value*4];
			for (int x=0; x<count.Key; ++x) {
				for (int y=0; y<count.Value; ++y) {
					int p = (y*count.Key+x)*4;
					Vector2 cellSize = new Vector2(1/32f, 1/16f);
					_v[p] = Vector2.Scale(cellSize, new Vector2(x, -y));
					_v[p+1] = Vector2.Scale(cellSize, new Vector2(x+1, -y));
					_v[p+2] = Vector2.Scale(cellSize, new Vector2(x, -y-1));
					_v[p+3] = Vector2.Scale(cellSize, new Vector2(x+1, -y-1));
				}
			}
			_mesh.vertices = _v;
			
			Color[] _c = new Color[_v.Length];
			for (int i=0; i<_c.Length; ++i) {
				_c[i] = this.color;
			}
			_mesh.colors = _c;
		}
		{
			int[] _t = new int[count.Key*count.Value*6];
			for (int i=0; i<count.Key*count.Value; ++i) {
				_t[i*6+0] = i*4+0;
				_t[i*6+1] = i*4+1;
				_t[i*6+2] = i*4+3;
				_t[i*6+3] = i*4+2;
				_t[i*6+4] = i*4+0;
				_t[i*6+5] = i*4+3;
			}
			_mesh.triangles = _t;
		}
		{
			var nx = 0;
			var ny = 0;
			Vector2[] _u = new Vector2[count.Key*count.Value*4];
			for (int i=0; i<this.text.Length; ++i) {
				char c = this.text[i];
				if (Char.IsControl (c)) {
					// 制御文字
					if (c == '\n') {
						// 改行
						nx = 0;
						ny++;
					}
					continue;
				}

				Vector2 uv = CharToTextureCoord (c);
				int p = (ny*count.Key+nx)*4;
				_u[p] = uv;
				_u[p+1] = uv + new Vector2(1/32f, 0);
				_u[p+2] = uv + new Vector2(0, -1/16f);
				_u[p+3] = uv + new Vector2(1/32f, -1/16f);
				
				nx++;
			}
			_mesh.uv = _u;
		}
		Destroy (this.meshFilter.mesh);
		this.meshFilter.mesh = _mesh;
		this.meshRenderer.sharedMaterial = this.material;
	}
	
	void Awake () {
		// Creates the holder on layer 8 with an empty mesh and no material; shadows and light
		// probes are turned off.
		this.obj = new GameObject("guiMaterial");
		this.obj.hideFlags = HideFlags.HideInHierarchy;
		this.obj.layer = 8;
		
		this.meshFilter = obj.AddComponent<MeshFilter>();
		this.meshFilter.mesh = new Mesh();
		this.meshRenderer = obj.AddComponent<MeshRenderer>();
		this.meshRenderer.castShadows = false;
		this.meshRenderer.receiveShadows = false;
		this.meshRenderer.sharedMaterial = null;
		this.meshRenderer.useLightProbes = false;
	}
	
	void Update () {
		if (this.changed) {
			if (centered) {
				ReflectCenter ();
			} else {
				ReflectLeft ();
			}
			this.changed = false;
		}
		
		// visible=マテリアルが指定されている && テクスチャが指定されている
		this.obj.renderer.enabled = this.material!=null && this.material.mainTexture!=null;

		// Position is a screen fraction with (0,0) at the top left: x maps to (x*2-1) times the
		// aspect ratio, y maps to 1-y*2, and z maps to 1-depth. On a 16:9 screen, position (0.5,
		// 0.5) with depth 0.5 gives (0, 0, 0.5).
		if (this.obj.renderer.enabled) {
			float width = Screen.width, height = Screen.height;
			this.obj.transform.position = new Vector3((this.position.x*2-1) * width/height, 1-this.position.y*2, 1-this.depth);
			// Scale is aspect*size*2, which is about 1.78 at 16:9 with size 0.5.
			this.obj.transform.localScale = Vector3.one * width/height * this.size * 2;
		}
		
		// マテリアルが更新されていたら再読み込みを試行
		this.meshRenderer.sharedMaterial = this.material;
		
		// アクティベート処理
		// 親の下にぶら下がった子からOnEnableが出来ないため仕方なし
		if (this.activate) {
			// OnEnable only sets the flag, so activation reaches the holder on the first Update
			// after it.
			this.obj.SetActiveRecursively (true);
			this.activate = false;
		}
	}
	
	void OnEnable () {
		this.activate = true;
	}
	
	void OnDisable () {
		if (this.obj!=null) {
			// Unlike activation, deactivation reaches the holder at once.
			this.obj.SetActiveRecursively (false);
		}
	}
	
	void OnDestroy () {
		Destroy (this.obj);
	}
}
