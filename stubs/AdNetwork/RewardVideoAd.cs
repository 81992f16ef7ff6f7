// Stand-in for the rewarded-video ad network (no real network, no sign-in): a load makes one video
// ready; a show plays a ready video to its end at once and reports the reward.
using System;

namespace AdNetwork {
    public class RewardVideoAd {
        private bool isReady;

        public void Load() {
            isReady = true;
        }

        public void Show(Action onRewardVerify) {
            if (!isReady) {
                return;
            }
            isReady = false;
            onRewardVerify();
        }
    }
}
