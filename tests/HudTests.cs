// Race HUD pieces run by the engine's life cycle.
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HudTests : TestKit
    {
        [Fact]
        public void CheckPointBonusFadesInWithItsTime()
        {
            var hud = Scene.Add<CheckPointText>("CheckPoint");
            hud.labelBonus = Scene.Add<UILabel>("Bonus", hud.transform);
            hud.labelBonus.alpha = 0f;
            hud.alphaLabel = hud.labelBonus.gameObject.AddComponent<TweenAlpha>();
            hud.alphaLabel.from = 0f;
            hud.alphaLabel.to = 1f;
            hud.alphaLabel.enabled = false;
            hud.playTween = hud.gameObject.AddComponent<UIPlayTween>();
            hud.playTween.includeChildren = true;
            Scene.Fill(hud);

            hud.onEnter(75.5f);
            EngineHost.Run(0.1f);
            Assert.False(hud.labelBonus.isVisible);
            EngineHost.Run(2f);

            Assert.Contains("CheckPoint/Bonus: +1:15:50", Host.Show());
        }
    }
}
