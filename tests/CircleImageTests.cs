using UnityEngine;
using Xunit;

namespace Tests
{
    public class CircleImageTests
    {
        [Fact]
        public void AvatarIsDrawnAsAHundredSegmentFan()
        {
            EngineHost.Reset();
            CircleImage avatar = null;
            EngineHost.Build(() => avatar = new GameObject("Avatar", typeof(RectTransform)).AddComponent<CircleImage>());
            avatar.sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            EngineHost.Frame(0.02f);
            Assert.Contains("Avatar @0,0 sprite=Sprite 64x64 mesh=102v/100t", EngineHost.Describe());
        }
    }
}
