using UnityEngine;
namespace TrafficLightSpace
{
    public class VisualTrafficLight
    {
        private const string ShaderPropertyName = "_TypeColor";

        public byte EnabledRenderer; // включен ли рендер сейчас
        public OptimizeOnDistance.RenderData Data;

        public Material material; //материал которвый не оптимизируем, лишь создаем
        private static bool initProperty; //нужно для того что бы точно узнать статик конст инт

        /// <summary>
        /// This stays 0 until some Init has run, and the controller uses it before any Init is
        /// guaranteed.
        /// </summary>
        public static int idProperty = 0;

        public void Init() //инициализируем свойство шейдера, материал и состояние рендера
        {
            if (!initProperty)
            {
                initProperty = true;
                idProperty=Shader.PropertyToID(ShaderPropertyName);
            }
            // Renderer.material creates a per-renderer instance, so each light gets its own
            // colour.
            material = Data.Renderer.material;
            EnabledRenderer = Data.isRenderer;
        }
    }
}
