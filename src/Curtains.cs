/*
 * Builds a flat grid mesh of Density×Density quads, Horizontal wide and Vertical high, and
 * animates it as a waving curtain. Start creates one child transform per vertex and tweens each in
 * an endless yoyo, with delays by row and column so the wave travels across the grid. Update
 * copies the children's local positions into the vertex list every frame and reassigns it to the
 * mesh. Vertices, child transforms and UVs share the index row*(Density+1)+column.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Curtains : MonoBehaviour
{
    Mesh mesh;

    /// <summary>
    /// 宽
    /// </summary>
    public float Horizontal=3.3f;

    /// <summary>
    /// 高
    /// </summary>
	public float Vertical=5.77f;

    /// <summary>
    /// 密度
    /// </summary>
    public int Density=10;

    List<Vector3> _vertices = new List<Vector3>();
    List<int> _triangles = new List<int>();
    List<Vector2> _uv = new List<Vector2>();
    List<Transform> _trans = new List<Transform>();

    void Start()
    {
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Curtains Mesh";
        // With the defaults, each column step is 3.3/10 = 0.33 and each row step is 5.77/10 =
        // 0.577, over 11×11 = 121 vertices.
        float xStep = Horizontal / Density;
        float yStep = Vertical / Density;

        for (int i = 0; i < Density + 1; i++)
        {
            for (int j = 0; j < Density + 1; j++)
            {
                _vertices.Add(new Vector3(xStep * j, yStep * i, 0));
                GameObject _go = new GameObject();
                _go.AddComponent<Rigidbody>().useGravity = false;
                _go.name = (i * (Density + 1) + j).ToString();
                _go.transform.parent = this.transform;
				_go.transform.localPosition=new Vector3(xStep * j, yStep * i, 0);
				// Each point moves by (0.3, 0.2) and back over 1.5 s, forever. The delay grows 0.1
				// s per row and about 0.143 s per column, so vertex (i=2, j=7) starts after 0.2 +
				// 1.0 = 1.2 s.
				_go.transform.DOLocalMove (_go.transform.localPosition + new Vector3 (0.3f, 0.2f, 0), 1.5f, false).SetDelay (i / 10f	 + j / 7f).SetLoops (-1, LoopType.Yoyo).SetEase (Ease.InOutQuad);

                _trans.Add(_go.transform);
            }
        }

        for (int i = 0; i < Density + 1; i++)
        {
            for (int j = 0; j < Density + 1; j++)
            {
                // UVs span 0 to 1 in both directions, in the same row-major order as the vertices.
                _uv.Add(new Vector2( j * 1.0f / Density,i * 1.0f / Density));
            }
        }

        for (int i = 0; i < Density; i++)
        {
            for (int j = 0; j < Density; j++)
            {
                // Each cell (i, j) gives two triangles from its corners: bottom-left, top-left,
                // top-right, then bottom-left, top-right, bottom-right. With Density 10, cell
                // (0,0) uses 0, 11, 12 and 0, 12, 1.
                _triangles.Add(i * (Density + 1) + j);
                _triangles.Add((i + 1) * (Density + 1) + j);
                _triangles.Add((i + 1) * (Density + 1) + j + 1);
                _triangles.Add(i * (Density + 1) + j);
                _triangles.Add((i + 1) * (Density + 1) + j + 1);
                _triangles.Add(i * (Density + 1) + j + 1);
            }
        }
        mesh.vertices = _vertices.ToArray();
        mesh.triangles = _triangles.ToArray();
        mesh.uv = _uv.ToArray();
    }
  
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < _vertices.Count; i++)
        {
            // Relies on _trans having been filled in the same order as _vertices in Start.
            _vertices[i] = _trans[i].localPosition;
        }
        mesh.vertices = _vertices.ToArray();
	}

}
