// Signing and verifying a message, random keys; hand IK.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SigningTests : EngineTest
    {
        [Fact]
        public void AHandIkBodyHoldsItsTargetsWhileActive()
        {
            // Runs the world-entry script shared with SharingTests, then calls
            // IKControl.ActiveBoth on the IKBody object with true and then false.
            var output = HostRun.Run(SharingTests.Enter + "call IKBody IKControl.ActiveBoth true\nshow IKBody\ncall IKBody IKControl.ActiveBoth false\nshow IKBody\n");
            Assert.Contains("IKBody [hands at (2.40, 1.20, 2.30) (1.60, 1.20, 2.30)]", output);
            // After ActiveBoth false the IKBody line has no hands annotation and is followed
            // directly by its RightHandTarget child.
            Assert.Contains("IKBody\n  RightHandTarget", output.Substring(output.IndexOf("ActiveBoth false")));
        }

        [Fact]
        public void ExecuteSignsAndVerifiesTheMessage()
        {
            // Execute both signs and verifies, and logs the valid message when the two agree.
            SignatureHandler.Execute("hello world");
            Assert.Contains("Message 'hello world' is valid", Lines);
        }

        [Fact]
        public void ASignatureFailsForAnotherMessage()
        {
            SignatureHandler.Execute("first");
            // The first hash is discarded; the signature of first checked against the hash of
            // second must not verify.
            var signature = SignatureHandler.SignMessage("first", out _);
            SignatureHandler.SignMessage("second", out var otherHash);
            Assert.False(SignatureHandler.VerifySignedMessage(otherHash, signature));
        }

        [Fact]
        public void RandomKeysAreTwentyLettersAndDigits()
        {
            var key = SignatureHandler.GenerateRandomkey();
            Assert.Equal(20, key.Length);
            Assert.True(key.All(char.IsLetterOrDigit));
            // Two successive keys differing is a likelihood check, not a guarantee.
            Assert.NotEqual(key, SignatureHandler.GenerateRandomkey());
        }
    
        [Fact]
        public void OnlyTheActiveHandFollowsItsTargetAndAllLetGoWhenOff()
        {
            var body = new GameObject("Body");
            var animator = body.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController();
            var ik = body.AddComponent<IKControl>();
            // Only the right target gets a position, (1, 2, 3), which the right-hand IK goal must
            // match after a frame.
            ik.rightHandObj = new GameObject("R").transform;
            ik.rightHandObj.position = new Vector3(1, 2, 3);
            ik.leftHandObj = new GameObject("L").transform;
            ik.lookObj = new GameObject("Look").transform;

            // ActivateRight gives the right hand and the look-at full weight and leaves the left
            // hand at zero.
            ik.ActivateRight(true);
            EngineHost.Run(0.1f);
            Assert.Equal(new Vector3(1, 2, 3), animator.GetIKPosition(AvatarIKGoal.RightHand));
            Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
            Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
            Assert.Equal(1f, animator.GetLookAtWeight());
            // ActiveBoth(false) drops the right hand and look-at weights back to zero.
            ik.ActiveBoth(false);
            EngineHost.Run(0.1f);
            Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
            Assert.Equal(0f, animator.GetLookAtWeight());
        }
}
}
