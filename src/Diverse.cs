/*
 * Holds Unity image helpers and build constants. TextureUtil swaps a referenced Texture2D for a
 * new one, destroying the old one first. WImColor keeps a Width×Height Color array, indexed i +
 * j*Width with i as column and j as row. Its drawing methods edit that array in place, and
 * TextureFromImage copies it into a new texture. Version is a static holder that cannot be
 * instantiated.
 */
using UnityEngine;



public class TextureUtil{
	
	public TextureUtil(){}
	
 
	
	/// <summary>
	/// The texture passed by reference is replaced. If no TextAsset is found under UnityAssetName,
	/// asset.bytes throws after the old texture has already been destroyed.
	/// </summary>
	public static void LoadFromBytes(ref Texture2D _Tex,string UnityAssetName)
	{
		
		TextAsset asset = (TextAsset) (Resources.Load(UnityAssetName));
		 
		if (_Tex!=null)
			Object.Destroy(_Tex);
		
		// LoadImage resizes the texture to the decoded image, so the 4×4 size only serves as a
		// placeholder.
		_Tex = new Texture2D(4,4,TextureFormat.ARGB32,false);
		_Tex.LoadImage(asset.bytes);
	}
	
	
	
	/// <summary>
	/// Destroys the texture, if any, and nulls the caller's reference so it cannot be used after
	/// destruction.
	/// </summary>
	public static void DestroyTex(ref Texture2D _Tex )
	{
		if (_Tex!=null)
			Object.Destroy(_Tex);
		
		_Tex = null;
	}
	
}





public class WImColor{
	
	 
	public Color[] m_Map;
	public int Width = 512;
	public int Height;
	
	#region  fonction de base 
	/// <summary>
	/// Any value set in the Width field initializer is replaced here; the array starts filled with
	/// default (all-zero) colors.
	/// </summary>
	public WImColor(int  _W, int _H)
	{
		Width=_W;
		Height=_H;
		m_Map = new Color[Width*Height];
		
	}
	
	 
	
	
	public void  SetColor(Color _col)
	{
		for (int i=0;i<m_Map.Length;i++)
			m_Map[i] = _col;
	}
	
	public void SetColorRect(Color _col, Rect _where)
	{
		// Rounds the rectangle to pixels and clamps it to the image, so an off-image rectangle
		// yields an empty loop. For example, Rect(-2,3,5,2) fills columns 0–2 and rows 3–4.
		int i0 = Mathf.RoundToInt(_where.x);
		int i1 = Mathf.RoundToInt(_where.x+_where.width);
		
		i0 = i0<0?0:i0;
		i1 = i1>Width?Width:i1;
		
		
		int j0 = Mathf.RoundToInt(_where.y);
		int j1 = Mathf.RoundToInt(_where.y+_where.height);
		
		j0 = j0<0?0:j0;
		j1 = j1>Height?Height:j1;
		
		
		
		for (int i = i0; i < i1; i++)
			for (int j = j0; j < j1; j++)
			{
				m_Map[i+j*Width] = _col;
			}
	}
	
	
	public void DoDegrade()
	{
		// Red, green and alpha are 1, and blue grows with the column as i%Width/Width. With Width
		// 512, column 256 gets blue 0.5.
		for (int i = 0; i < Width*Height; i++)
		{
			float x = i%Width;
			x = x/Width;
				m_Map[i] = new Color(1,1,x,1);
		}
	}
	
	
	public void DrawSeg(Vector2 P0, Vector2 P1, Color val)
	{
		float d = (P1-P0).magnitude;
		// Walks from P1 toward P0 in quarter-pixel steps and stamps a 2×2 block at each rounded
		// point. The bound Width-1/Height-1 keeps the i+1 and j+1 writes inside the array.
		for(float di = 0; di <= d; di += 0.25f)
		{
			Vector2 M = (P0*di + P1*(d-di))/d;
			int i = (int)(M.x+0.5f);
			int j = (int)(M.y+0.5f);
			
			if (i>=0 && i<Width-1 && j>= 0 && j<Height-1)
			{
				m_Map[i+j*Width] = val;
				m_Map[i+1+j*Width] = val;
				m_Map[i+(j+1)*Width] = val;
				m_Map[i+1+(j+1)*Width] = val;
				
			}
		}
	}
	
	/// <summary>
	/// (di,dj) is the offset from the corner circle's centre. Beyond the radius the pixel becomes
	/// transparent, the next one-pixel ring takes colOut, the ring inside it takes colIn, and
	/// anything nearer keeps its color.
	/// </summary>
	private void DrawCorner(Color colIn, Color colOut, int i, int j, int di, int dj, int CornerRadius)
	{
		float d = Mathf.Sqrt(di*di+dj*dj);
		if (d>CornerRadius)
		{
			m_Map[i + j*Width].a = 0;
		}
		else if (d>CornerRadius-1)
		{
			m_Map[i + j*Width] = colOut;
		}
		else if (d > CornerRadius-2)
		{
			m_Map[i + j*Width] = colIn;
		}
	}
	
	
	public void AddBorder(Color colIn, Color colOut, int CornerRadius)
	{
		for(int i = 0; i < Width; i++)
		{
			m_Map[i + 0*Width] = colOut;
			m_Map[i + 1*Width] = colIn;
			m_Map[i + (Height-1)*Width] = colOut;
			m_Map[i + (Height-2)*Width] = colIn;
		}
		

		for(int j = 0; j < Height; j++)
		{
			m_Map[0 + j*Width] = colOut;
			m_Map[1 + j*Width] = colIn;
			m_Map[Width-1 + j*Width] = colOut;
			m_Map[Width-2 + j*Width] = colIn;
		}
		
		// Each offset (i-r, j-r) is applied at the four mirrored corners. With r=4 and i=j=0 the
		// distance is about 5.66, so the outermost corner pixel turns transparent.
		for (int i = 0; i < CornerRadius; i++)
		{
			for (int j = 0; j < CornerRadius; j++)
			{
				DrawCorner(colIn, colOut, i, j, i-CornerRadius, j-CornerRadius,CornerRadius );
				DrawCorner(colIn, colOut, Width-1-i, j, i-CornerRadius, j-CornerRadius,CornerRadius );
				DrawCorner(colIn, colOut, Width-1-i, Height-1-j, i-CornerRadius, j-CornerRadius,CornerRadius );
				DrawCorner(colIn, colOut, i, Height-1-j, i-CornerRadius, j-CornerRadius,CornerRadius);	
			}
		}
		
	}
	
	
	
	 
	public void Flip(bool _vertic, bool _horiz)
	{
		if (_vertic)
		{
			// Swaps row j with row Height-1-j over the top half; a middle row of an odd height
			// stays put.
			for (int j = 0; j < Height/2; j++)
			{
				int j0 =j*Width;
				int j1= (Height-1 -j)*Width;
				for (int i = 0; i < Width; i++)
				{
					Color CV = m_Map[i+j0];
					m_Map[i+ j0] = m_Map[i+j1];
					m_Map[i+ j1] = CV;
				}
		
			}
		}
		if (_horiz)
		{
			for (int j = 0; j < Height; j++)
			{
				int j0 =j*Width;
				for (int i = 0;  i< Width/2; i++)
				{
					Color CV = m_Map[i+j0];
					m_Map[i+ j0] = m_Map[ Width-1 - i+j0];
					m_Map[ Width-1 -i+ j0] = CV;
				}
		
			}
		}

	}
	
	
	/// <summary>
	/// Rotates about the origin by angle in radians, counterclockwise. For example, π/2 maps (1,0)
	/// to about (0,1).
	/// </summary>
	public Vector2 TurnPoint(float angle, Vector2 _P)
	{
		 Vector2 _Q;
		_Q = new Vector2();
		
		float ca = Mathf.Cos(angle);
		float sa = Mathf.Sin(angle);
		
		_Q.x = _P.x*ca - _P.y*sa;
		_Q.y = _P.x*sa + _P.y*ca;
		
		return _Q;
	}
	
	

	 
	public Texture2D  TextureFromImage()
	{
		// Each call allocates a new texture that the caller must release, for example through
		// TextureUtil.DestroyTex. Apply uploads the pixels.
		Texture2D  dynTexture = new Texture2D (Width, Height,TextureFormat.ARGB32,false);
		dynTexture.SetPixels(m_Map);
		dynTexture.Apply();
		return dynTexture;
	}
	

	
	#endregion
	
}

public class Version
{
	private Version()
	{
	}
	
	//Resharper disable RedundantNameQualifier
	public static readonly string productName = "DragonBox";
	public static readonly string version = "1.1";
	public static readonly string buildNumber = "20120808153610";
	public static readonly string buildId = "2012-08-08_15-36-10";
	//Resharper enable RedundantNameQualifier
}
