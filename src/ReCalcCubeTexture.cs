/*
 * Retiles a cube's texture so it repeats once per unit of local scale instead of stretching. Start
 * seeds the remembered scale with one and calls reCalcCubeTexture, which does nothing unless
 * localScale differs from it. At unit scale the default cube mesh is restored; otherwise the UVs
 * of each flagged face are rewritten and the main texture is set to repeat. Later scale changes
 * are only picked up when reCalcCubeTexture is called again.
 */
using UnityEngine;

public class ReCalcCubeTexture : MonoBehaviour
{
	[SerializeField] private bool m_front = false;
	[SerializeField] private bool m_back = false;
	[SerializeField] private bool m_left = false;
	[SerializeField] private bool m_right = false;
	[SerializeField] private bool m_top = false;
	[SerializeField] private bool m_bottom = false;
	/// <summary>
	/// Scale the UVs were last built for, compared against localScale to skip redundant work.
	/// </summary>
	private Vector3 currentScale = new Vector3();
	
	void Start()
	{
		// Seeding with one means a cube already at unit scale keeps its mesh untouched on start.
		this.currentScale = Vector3.one;
		this.reCalcCubeTexture();
	}

	public void reCalcCubeTexture()
	{
		if( this.currentScale != this.transform.localScale ) 
		{
			this.currentScale = this.transform.localScale;

			if ( this.currentScale == Vector3.one ) 
			{
				// A temporary primitive lends its shared mesh so the default cube UVs return, and
				// is destroyed right after.
				GameObject Cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				DestroyImmediate(this.GetComponent<MeshFilter>());
				this.gameObject.AddComponent<MeshFilter>();
				this.GetComponent<MeshFilter>().sharedMesh = Cube.GetComponent<MeshFilter>().sharedMesh;
				DestroyImmediate(Cube);
			}
			else
			{	
				float TileScaleX = this.currentScale.x;
				float TileScaleZ = this.currentScale.z;
				float TileScaleY = this.currentScale.y;
			
				float TileOffsetX = 0.0f;
				float TileOffsetY = 0.0f;

				float TileOffsetUV = 0.00f;
				
				// Reading mesh rather than sharedMesh gives this renderer its own copy, so other
				// cubes are not edited.
				Mesh m = this.GetComponent<MeshFilter>().mesh;
				Vector2[] uvs = m.uv;
				
				// Indices assume the built-in cube's 24-vertex order, four per face; U spans face
				// width and V its height in world units, so scale (3,2,1) makes the front run 0 to
				// 3 by 0 to 2, tiling three by two.
				if( this.m_front )
				{
					uvs[2]=new Vector2( (0+TileOffsetX), (TileScaleY + TileOffsetUV) ); // front Bottom Left
					uvs[3]=new Vector2( (TileScaleX + TileOffsetX), (TileScaleY + TileOffsetUV) ); // front Bottom Right
					uvs[0]=new Vector2( (0+TileOffsetX), (0 + TileOffsetUV) );  //Front Top Left
					uvs[1]=new Vector2( (TileScaleX+TileOffsetX), (0 + TileOffsetUV) );  //Front  Top Right
				}
			
				if( this.m_back )
				{
					uvs[6]=new Vector2( (0+TileOffsetX), (TileScaleY + TileOffsetUV) ); // Back Bottom Left
					uvs[7]=new Vector2( (TileScaleX+TileOffsetX), (TileScaleY + TileOffsetUV) ); // Back Bottom Right
					uvs[10]=new Vector2( (0+TileOffsetX), (0 + TileOffsetUV) );  // Back Top Left
					uvs[11]=new Vector2( (TileScaleX+TileOffsetX), (0 + TileOffsetUV) );  // Back Top Right	
				}
			
				// Side faces take their width from the z scale, since they run along the cube's
				// depth.
				if( this.m_left )
				{	
					uvs[19]=new Vector2( (0+TileOffsetY), (TileScaleY+TileOffsetUV) ); // Left Bottom Left
					uvs[17] = new Vector2( (TileScaleZ+TileOffsetY), (TileScaleY+TileOffsetUV) ); //Left Bottom Right
					uvs[16]=new Vector2( (0+TileOffsetY), (0+TileOffsetUV) );  //Left Top Left
					uvs[18]=new Vector2( (TileScaleZ+TileOffsetY), (0+TileOffsetUV) );  // Left Top Right
				}
			
				if(this.m_right )
				{
					uvs[23]=new Vector2( (0+TileOffsetY), (TileScaleY + TileOffsetUV) ); // Right Bottom Left
					uvs[21]=new Vector2( (TileScaleZ+TileOffsetY), (TileScaleY + TileOffsetUV) ); // Right Bottom Right
					uvs[20]=new Vector2( (0+TileOffsetY), (0 + TileOffsetUV) );  //Right Top Left
					uvs[22]=new Vector2( (TileScaleZ+TileOffsetY), (0 + TileOffsetUV) );  //Right Top Right
				}
			
				// Top and bottom use x for width and z for depth.
				if( this.m_top )
				{
					uvs[4]=new Vector2( (0+TileOffsetX), (TileScaleZ+TileOffsetY) ); // Top Bottom Left
					uvs[5]=new Vector2( (TileScaleX+TileOffsetX), (TileScaleZ+TileOffsetY) ); // Top Bottom Right
					uvs[8]=new Vector2( (0+TileOffsetX), (0+TileOffsetY) );  //Top Top Left
					uvs[9]=new Vector2( (TileScaleX+TileOffsetX), (0+TileOffsetY) );  //Top Top Right
				}
			
				if( this.m_bottom )
				{
					uvs[15]=new Vector2( (0+TileOffsetX), (TileScaleZ+TileOffsetY) ); // Bottom Bottom Left
					uvs[13]=new Vector2( (TileScaleX+TileOffsetX), (TileScaleZ+TileOffsetY) ); // Bottom Bottom Right
					uvs[12]=new Vector2( (0+TileOffsetX), (0+TileOffsetY) );  //Bottom Top Left
					uvs[14]=new Vector2( (TileScaleX+TileOffsetX), (0+TileOffsetY)  );  //Bottom Top Right
				}
			
				m.uv = uvs;
				m.name = "Cube Instance"; 

				// UVs past 1 need Repeat; this changes the texture asset itself, so every material
				// using it is affected.
				if( this.GetComponent<Renderer>().sharedMaterial.mainTexture.wrapMode != TextureWrapMode.Repeat )
				{
					this.GetComponent<Renderer>().sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;
				}
			} 
		}
	}
}
