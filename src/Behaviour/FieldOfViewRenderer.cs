/*
 * Colours the view-cone decal on this object. Awake gives the DecalProjector its own copy of the
 * assigned material, so SetColor tints only this cone and leaves others that share that material
 * unchanged.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace UnityTemplateProjects.Behaviour
{
    public class FieldOfViewRenderer : MonoBehaviour
    {
        [SerializeField] private Material FOVMaterial;
        
        
        
        private void Awake()
        {
            var projector = GetComponent<DecalProjector>();
            projector.material = Instantiate(FOVMaterial);
        }

        public void SetColor(Color color)
        {
            // SetColor relies on Awake's material copy already being in place, and it fetches the
            // projector again on each call.
            var projector = GetComponent<DecalProjector>();
            
            projector.material.color = color;
        }
    }
}
