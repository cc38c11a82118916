/*
 * Plays the example scene through Scene.Play, one call per input line, then checks what the
 * scripts leave in public fields, transforms, bodies and renderers: walking, jumping, landing,
 * climbing, attacks, cube-joint life, camera and fade. Each test instance builds its own Scene,
 * which resets the engine's static state, so tests must not overlap. Frame counts in expected
 * values follow from 0.02 s per frame, so 25 frames make half a second.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene with its own input lines; xunit makes a new scene for each.
public class JobTests {
	private Scene scene = new Scene();

	private void Play(string lines) {
		// Each line is one Scene.Play; an empty line or "x1" plays one frame with nothing held.
		foreach (string line in lines.Split('\n')) {
			this.scene.Play(line, TextWriter.Null);
		}
	}

	private GameObject Named(string name) {
		return this.scene.Objects[name];
	}

	private ACHumanoid Player { get { return this.Named("Player").GetComponent<ACHumanoid>(); } }
	private CubeJoint Cube(string name) { return this.Named(name).GetComponent<CubeJoint>(); }

	[Theory]
	[InlineData("Idle")]
	[InlineData("Run2")]
	[InlineData("Jump")]
	public void WalkingMovesAndTurnsAlongTheInput(string state) {
		// The input (3, 4) has length 5 and direction (0.6, 0, 0.8); the expected position is 0.3
		// units along it from (0, 1, 0) after 10 frames, 0.2 s, whatever the animator state.
		this.Play("@" + state + " Horizontal=3 Vertical=4 x10");
		Transform body = this.Named("Player").transform;
		Assert.Equal("(0.18, 1.00, 0.24)", body.position.ToString());
		Assert.Equal("(0.60, 0.00, 0.80)", body.forward.ToString());
		Assert.Equal(5, this.Named("Player").GetComponent<Animator>().GetFloat("Magnitude"), 0.001);
	}

	[Fact]
	public void JumpWindsUpThenAppliesTheImpulseOnce() {
		// 30 frames on the Floor make 0.6 s, more than the half second the jump needs.
		this.Play("Player+Floor x30\nJump Horizontal=1");
		Assert.True(this.Player.StartJumping);
		// StartJumping is still set five frames after the Jump line began and is cleared at the
		// sixth, with no velocity yet; five more frames bring the impulse.
		this.Play("Horizontal=1 x4");
		Assert.True(this.Player.StartJumping);
		this.Play("Horizontal=1");
		Assert.False(this.Player.StartJumping);
		Assert.Equal(Vector3.zero.ToString(), this.Named("Player").rigidbody.velocity.ToString());
		this.Play("Horizontal=1 x5");
		Assert.Equal("(0.50, 5.00, 0.00)", this.Named("Player").rigidbody.velocity.ToString());
	}

	[Theory]
	[InlineData("Player+Floor")]
	[InlineData("Player+Floor x30\nPlayer-Floor")]
	[InlineData("Player+Ledge x30")]
	public void JumpIsHeldBackBeforeHalfASecondAndWhileAirborneOrClimbing(string lines) {
		this.Play(lines + "\nJump");
		Assert.False(this.Player.StartJumping);
	}

	[Fact]
	public void LeavingTheLastGroundSetsJumpingAndAContactBelowTheFeetLands() {
		// Leaving the Floor while the Wall still touches sets Jumping, so the Wall does not count
		// as ground.
		this.Play("Player+Floor Player+Wall\nPlayer-Floor");
		Assert.True(this.Player.Jumping);
		this.Named("Player").rigidbody.velocity = new Vector3(0, -3, 0);
		// Host puts the Wall contact at (0, 1, -3.5), level with the Player and not below its
		// feet, so no landing follows.
		this.Play("Player+Wall");
		Assert.True(this.Player.Jumping);
		this.Play("Player+Floor");
		Assert.False(this.Player.Jumping);
		Assert.Equal(Vector3.zero.ToString(), this.Named("Player").rigidbody.velocity.ToString());
	}

	[Fact]
	public void FastFallPassingSevenPlaysFastFallingOnLandingForFourTenths() {
		this.Named("Player").rigidbody.velocity = new Vector3(0, -7, 0);
		this.Play("@Falling");
		Assert.False(this.Player.FastJumping);
		this.Play("Horizontal=1 x2");
		Assert.True(this.Player.FastJumping);
		Animator animator = this.Named("Player").GetComponent<Animator>();
		// The landing line plus 18 frames is 19 frames, 0.38 s, with FastFalling still set; the
		// twentieth frame reaches 0.4 s and clears it.
		this.Play("Player+Floor\nx18");
		Assert.True(animator.GetBool("FastFalling"));
		this.Play("x1");
		Assert.False(animator.GetBool("FastFalling"));
	}

	[Fact]
	public void ClimbLiftsOntoTheLedgeWithGravityOffAndHoldsBackJumps() {
		Rigidbody body = this.Named("Player").rigidbody;
		// The Ledge box spans y 0 to 2 and z 2 to 4, so the contact lies at (11, 1, 2), level with
		// the Player; the climb is expected to lift it to y 3 within that one frame.
		this.Play("Player+Ledge");
		Assert.Equal(3.0f, this.Named("Player").transform.position.y, 0.001);
		Assert.False(body.useGravity);
		this.Play("x29\nJump");
		Assert.True(this.Player.Climbing);
		Assert.False(this.Player.StartJumping);
		// After 39 frames from the start of the climb, the Player stands 0.6 higher with gravity
		// back on.
		this.Play("x8");
		Assert.Equal(3.6f, this.Named("Player").transform.position.y, 0.001);
		Assert.True(body.useGravity);
		Assert.False(this.Player.Climbing);
		// After a further 25 frames, half a second, Jump is let through again.
		this.Play("x24\nJump");
		Assert.True(this.Player.StartJumping);
	}

	[Fact]
	public void ClimbStartsOnlyFromTheAir() {
		// Touching the Floor first makes the Player grounded, so the Ledge contact starts no climb
		// and the height stays 1.
		this.Play("Player+Floor\nPlayer+Ledge");
		Assert.False(this.Player.Climbing);
		Assert.Equal(1.0f, this.Named("Player").transform.position.y, 0.001);
	}

	[Theory]
	[InlineData("Fire1 Horiziontal2=-1", "Attack1")]
	[InlineData("Fire1 Horiziontal2=1", "Attack2")]
	[InlineData("Fire1=0.4 Horiziontal2=-0.5 Vertical2=1", "Attack3")]
	[InlineData("Fire1 Vertical2=-1", "Attack4")]
	public void AttackIsPickedByTheLargerAxisWithTheSwordOnForFiftyFiveHundredths(string line, string attack) {
		// Counting from the Fire1 frame, 27 more frames make 0.54 s with the sword still on, and
		// one more makes 0.56 s, past 0.55.
		this.Play(line + "\nx27");
		Assert.True((bool)typeof(ACHumanoid).GetField(attack).GetValue(this.Player));
		Assert.True(this.Named("Sword").collider.enabled);
		this.Play("x1");
		Assert.False((bool)typeof(ACHumanoid).GetField(attack).GetValue(this.Player));
		Assert.False(this.Named("Sword").collider.enabled);
	}

	[Theory]
	[InlineData("Fire1 Horiziontal2=-0.9")]
	[InlineData("Fire1 Vertical2=0.9")]
	[InlineData("Fire1=0.3 Horiziontal2=-1")]
	[InlineData("Fire1 Horiziontal2=-1\nFire1 Horiziontal2=1")]
	public void NoAttackShortOfTheThresholdsNorWhileOneRuns(string lines) {
		// The first three cases each fall short in one value. In the two-line case, the second
		// swing is held back while Attack1 runs, so only there is Attack1 expected true.
		this.Play(lines);
		Assert.False(this.Player.Attack2 || this.Player.Attack3 || this.Player.Attack4);
		Assert.Equal(lines.Contains('\n'), this.Player.Attack1);
	}

	[Fact]
	public void SwordHitsEachCubeOncePerSwingAndPushesItAway() {
		// Cube1 starts at 2.5 and the Player's Damage is 2, which leaves 0.5.
		this.Play("Fire1 Horiziontal2=-1\nSword+Cube1");
		Assert.Equal(0.5, this.Cube("Cube1").LifeCurrent, 0.01);
		Assert.Equal("(3.33, 0.00, 2.22)", this.Named("Cube1").rigidbody.velocity.ToString());
		// Leaving and touching again in the same swing does no damage; the rise to about 0.7 over
		// these frames is healing.
		this.Play("Sword-Cube1\nSword+Cube1\nSword-Cube1 x30");
		float life = this.Cube("Cube1").LifeCurrent;
		Assert.Equal(0.7, life, 0.02);
		this.Play("Fire1 Horiziontal2=1\nSword+Cube1");
		Assert.Equal(life - 2, this.Cube("Cube1").LifeCurrent, 0.02);
	}

	[Fact]
	public void AttackVolumeHitsOncePerActivationAndSwitchesOffAfterTwoTenths() {
		// Two touches within one activation cost Cube2 only one hit, from 2.5 to 0.5.
		this.Play("Fire1 Horiziontal2=-1\nAttack1+Cube2\nAttack1-Cube2\nAttack1+Cube2");
		Assert.Equal(0.5, this.Cube("Cube2").LifeCurrent, 0.02);
		Assert.True(this.Named("Attack1").activeSelf);
		this.Play("x8");
		Assert.False(this.Named("Attack1").activeSelf);
		// A later swing takes another 2 from a life near 0.5, so it ends below zero.
		this.Play("x20\nFire1 Horiziontal2=-1\nAttack1+Cube2");
		Assert.True(this.Cube("Cube2").LifeCurrent < 0);
	}

	[Theory]
	[InlineData("Sword")]
	[InlineData("Attack1")]
	public void OnlyLayers8And13TakeHits(string volume) {
		this.Named("Cube1").layer = 8;
		// The Player, on layer 0, is touched in the same line and must gain no velocity.
		this.Play("Fire1 Horiziontal2=-1\n" + volume + "+Cube1 " + volume + "+Player");
		Assert.Equal(0.5, this.Cube("Cube1").LifeCurrent, 0.01);
		Assert.Equal(Vector3.zero.ToString(), this.Named("Player").rigidbody.velocity.ToString());
	}

	[Fact]
	public void JointLetsGoAtNoLifeAndComesBackAsItHeals() {
		this.Cube("Cube1").LifeCurrent = -1;
		this.Play("x2");
		Assert.False(this.Cube("Cube1").isJointActive);
		Assert.True(this.Named("Cube1").rigidbody.useGravity);
		// After 170 frames, 3.4 s of healing, the joint is expected active again.
		this.Play("x170");
		Assert.True(this.Cube("Cube1").isJointActive);
		Assert.False(this.Named("Cube1").rigidbody.useGravity);
	}

	[Fact]
	public void JointHealsOnlyWhileAJointInPIsFull() {
		this.Cube("Cube1").LifeCurrent = 1;
		this.Cube("Cube2").LifeCurrent = 1;
		// Cube2's joint in P, Cube1, is not full, so Cube2 stays at 1; Root is full at 5, so Cube1
		// gains 0.06 over these 0.2 s.
		this.Play("x10");
		Assert.Equal(1, this.Cube("Cube2").LifeCurrent);
		Assert.Equal(1.06, this.Cube("Cube1").LifeCurrent, 0.001);
		// Cube1 full again, then hit while Root heals: it is full no more, so Cube2 stops healing.
		this.Cube("Cube1").LifeCurrent = 2.5f;
		this.Play("");
		this.Cube("Root").LifeCurrent = 3;
		this.Cube("Cube1").LifeCurrent = 0.5f;
		float life = this.Cube("Cube2").LifeCurrent;
		this.Play("x10");
		Assert.Equal(life, this.Cube("Cube2").LifeCurrent);
	}

	[Fact]
	public void EntityManagerSplitsTotalLifeByPercent() {
		// No frame has played yet, so the split is expected from loading alone.
		Assert.Equal(5, this.Cube("Root").LifeTotal);
		Assert.Equal(2.5f, this.Cube("Cube1").LifeTotal);
		Assert.Equal(2.5f, this.Cube("Cube2").LifeCurrent);
	}

	[Fact]
	public void CameraClosesDeltaTimeOfTheGapEachFrame() {
		// One frame closes 0.02 of the gap from (0, 5, -8) to the Player at (0, 1, 0): y drops by
		// 0.08 and z rises by 0.16.
		this.Play("");
		Assert.Equal("(0.00, 4.92, -7.84)", this.Named("Camera").transform.position.ToString());
	}

	[Theory]
	[InlineData("Wall")]
	[InlineData("Ledge")]
	[InlineData("Root")]
	public void FadeTurnsLayers0And12And13TranslucentUntilTheyLeave(string name) {
		// Wall is on layer 0, Ledge on 12 and Root on 13; the Fade volume is a trigger, so each
		// touch arrives as OnTriggerEnter or OnTriggerExit.
		this.Play("Fade+" + name);
		Assert.Equal(0.1f, this.Named(name).renderer.material.color.a);
		this.Play("Fade-" + name);
		Assert.Equal(1f, this.Named(name).renderer.material.color.a);
	}

	[Fact]
	public void FadeLeavesOtherLayersAlone() {
		this.Named("Wall").layer = 9;
		this.Play("Fade+Wall");
		Assert.Equal(1f, this.Named("Wall").renderer.material.color.a);
	}

	[Fact]
	public void GroundSensorFollowsTheLastGroundContact() {
		// During the jump's wind-up OnLand leaves Jumping alone, so what the sensor sets stays.
		this.Play("Player+Floor Feet+Floor Feet+Ledge x30\nJump\nFeet-Floor");
		// Feet still touches the Ledge after leaving the Floor, so the Player is not Jumping.
		Assert.False(this.Player.Jumping);
		this.Play("Feet-Ledge Feet+Wall");
		// Leaving the Ledge sets Jumping even though Feet now touches the Wall, which does not
		// count as ground.
		Assert.True(this.Player.Jumping);
		this.Play("Feet+Floor");
		Assert.False(this.Player.Jumping);
	}
}
