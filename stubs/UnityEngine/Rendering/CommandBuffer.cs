// Stand-in for UnityEngine.Rendering.CommandBuffer and its enums (Unity engine): the commands are
// recorded as text in order; nothing is executed.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum CameraEvent
    {
        BeforeDepthTexture = 0, AfterDepthTexture = 1, BeforeDepthNormalsTexture = 2, AfterDepthNormalsTexture = 3,
        BeforeGBuffer = 4, AfterGBuffer = 5, BeforeLighting = 6, AfterLighting = 7, BeforeFinalPass = 8, AfterFinalPass = 9,
        BeforeForwardOpaque = 10, AfterForwardOpaque = 11, BeforeImageEffectsOpaque = 12, AfterImageEffectsOpaque = 13,
        BeforeSkybox = 14, AfterSkybox = 15, BeforeForwardAlpha = 16, AfterForwardAlpha = 17, BeforeImageEffects = 18,
        AfterImageEffects = 19, AfterEverything = 20
    }

    public enum BuiltinRenderTextureType { None = 0, CurrentActive = 1, CameraTarget = 2 }

    public struct RenderTargetIdentifier
    {
        private readonly string text;

        private RenderTargetIdentifier(string text)
        {
            this.text = text;
        }

        public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) { return new RenderTargetIdentifier(type.ToString()); }
        public static implicit operator RenderTargetIdentifier(int nameID) { return new RenderTargetIdentifier(nameID.ToString()); }

        public override string ToString()
        {
            return text;
        }
    }

    public class CommandBuffer
    {
        /// <summary>The recorded commands, e.g. "Blit(CurrentActive, 3)".</summary>
        internal readonly List<string> commands = new List<string>();

        public string name { get; set; } = "";

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter)
        {
            commands.Add("GetTemporaryRT(" + nameID + ", " + width + ", " + height + ", " + depthBuffer + ", " + filter + ")");
        }

        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest)
        {
            commands.Add("Blit(" + source + ", " + dest + ")");
        }

        public void SetGlobalTexture(string name, RenderTargetIdentifier value)
        {
            commands.Add("SetGlobalTexture(" + name + ", " + value + ")");
        }
    }
}
