/*
 * At start, gives each listed renderer its own _Color through one reused MaterialPropertyBlock, so
 * renderers can share a material.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SimpleGPUInstancingComponent
{
    public Renderer ObjectRenderer;
    public Color ObjectColor;
}

public class SimpleGPUInstancingExample : MonoBehaviour
{
    public SimpleGPUInstancingComponent[] Objects;
	void Start () 
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        // A null or empty array leaves every renderer unchanged.
        if(Objects != null && Objects.Length > 0)
        {
            for(int i=0; i<Objects.Length; ++i)
            {
                block.SetColor("_Color", Objects[i].ObjectColor);
                Objects[i].ObjectRenderer.SetPropertyBlock(block);
            }
        }
	}

}
