/*
 * Applies the player's upgrade levels for the selected car to its car controller and rigidbody
 * once, at Start. Start derives six modifiers from the tire, engine and brake upgrade arrays, and
 * DoModification then writes them. Most of the writes scale the car's current values, so running
 * DoModification twice would stack the bonus.
 */
using UnityEngine;
// Upgrades for cars

[RequireComponent(typeof(RCCCarControllerV2))]
public class Modifications : MonoBehaviour
{
	protected RCCCarControllerV2 rcc;
	private Rigidbody rigidbody;
	protected float engineModification;
	protected float brakeModification;
	protected float steerModification;
	protected float bodyModification;
	protected float suspensionModification;
	protected float turbineModification;

	void Start()
	{
		rcc = gameObject.GetComponent<RCCCarControllerV2>();
		rigidbody = GetComponent<Rigidbody>();
		// Tire level drives both steering and body: level 3 gives 0.3 here and takes 30 off the
		// mass below.
		steerModification = PlayerData.instance.tireUpgrades[PlayerData.instance.selectedCarId] / 10f;//0-0.5
		engineModification = (PlayerData.instance.startEngine[PlayerData.instance.selectedCarId]) * PlayerData.instance.engineUpgrades[PlayerData.instance.selectedCarId] * 0.02f;//0-2
		// Scales the car's own brake value, so level 4 adds 20 percent.
		brakeModification = rcc.brake * PlayerData.instance.breakUpgrades[PlayerData.instance.selectedCarId] * 0.05f;//0-750
		bodyModification = PlayerData.instance.tireUpgrades[PlayerData.instance.selectedCarId] * 10f;//0-500
		// Engine level 2 gives about 0.767, softening every wheel spring.
		suspensionModification = 0.7f + PlayerData.instance.engineUpgrades[PlayerData.instance.selectedCarId] / 30f;//0,7-1
		turbineModification = PlayerData.instance.breakUpgrades[PlayerData.instance.selectedCarId] / 10f;//0-0.5
		DoModification();
	}
	/// <summary>
	/// Virtual, so a subclass can replace how the modifiers are applied.
	/// </summary>
	protected virtual void DoModification()
	{
		rcc.steerHelper = steerModification * 0.25f;
		rcc.downForce = rcc.downForce + (rcc.downForce * steerModification * 0.5f);
		// Torque is rebuilt from the base value instead of adding to the current one: base 320
		// with engine 2 and brake 2 gives 320 + 12.8 + 0.2 x 12.8 x 0.3 = 333.568.
		rcc.engineTorque = PlayerData.instance.startEngine[PlayerData.instance.selectedCarId] + engineModification + (turbineModification * engineModification * 0.3f);//320-500
		rcc.brake = rcc.brake + brakeModification;
		rcc.maxspeed = rcc.maxspeed + ((rcc.maxspeed * turbineModification / 16) + (rcc.maxspeed * PlayerData.instance.engineUpgrades[PlayerData.instance.selectedCarId] / 18));//180-320
		// JointSpring is a struct, so each wheel's spring is copied, scaled and assigned back.
		JointSpring spring = rcc.FrontLeftWheelCollider.suspensionSpring;
		spring.spring = spring.spring * suspensionModification;
		rcc.FrontLeftWheelCollider.suspensionSpring = spring;
		spring = rcc.FrontRightWheelCollider.suspensionSpring;
		spring.spring = spring.spring * suspensionModification;
		rcc.FrontRightWheelCollider.suspensionSpring = spring;
		spring = rcc.RearLeftWheelCollider.suspensionSpring;
		spring.spring = spring.spring * suspensionModification;
		rcc.RearLeftWheelCollider.suspensionSpring = spring;
		spring = rcc.RearRightWheelCollider.suspensionSpring;
		spring.spring = spring.spring * suspensionModification;
		rcc.RearRightWheelCollider.suspensionSpring = spring;
		rigidbody.mass = rigidbody.mass - bodyModification;//1000-1500

	}
}
