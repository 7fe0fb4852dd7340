/*
 * Player body driven by four hinge joint motors that all turn one way while expanding and the
 * opposite way otherwise. Human players set expanding each frame from MobileInput: player1 uses
 * the right half and the other player the left. AI players leave it unchanged here; AIController
 * flips it through ChangeState.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public HingeJoint2D arm1, arm2, leg1, leg2;
    public float defaultMotorForce;
    public float arm1Koeficient;
    public float arm2Koeficient;
    public float leg1Koeficient;
    public float leg2Koeficient;
    public bool player1;
    public bool ai;

    private bool expanding;
    private MobileInput mi;

    private void Start()
    {
        // MobileInput must sit on the main camera. AI players fetch it too but never read it.
        mi = Camera.main.GetComponent<MobileInput>();
    }

    private void Update()
    {
        if (!ai)
        {
            if ((mi.IsTouchingLeft() && !player1) || (mi.IsTouchingRight() && player1))
            {
                expanding = true;
            }
            else
            {
                expanding = false;
            }
        }
    }

    private void FixedUpdate()
    {
        // JointMotor2D is a struct, so each motor is copied, changed and assigned back; assigning
        // arm1.motor.motorSpeed directly would not compile.
        JointMotor2D motor;
        if (expanding)
        {
            motor = arm1.motor;
            motor.motorSpeed = defaultMotorForce * arm1Koeficient;
            arm1.motor = motor;

            motor = arm2.motor;
            motor.motorSpeed = defaultMotorForce * arm2Koeficient;
            arm2.motor = motor;

            motor = leg1.motor;
            motor.motorSpeed = defaultMotorForce * leg1Koeficient;
            leg1.motor = motor;

            motor = leg2.motor;
            motor.motorSpeed = defaultMotorForce * leg2Koeficient;
            leg2.motor = motor;
        }
        else
        {
            motor = arm1.motor;
            // Example: defaultMotorForce 100 and arm1Koeficient 2 give 200 while expanding and
            // -200 here.
            motor.motorSpeed = defaultMotorForce * -arm1Koeficient;
            arm1.motor = motor;

            motor = arm2.motor;
            motor.motorSpeed = defaultMotorForce * -arm2Koeficient;
            arm2.motor = motor;

            motor = leg1.motor;
            motor.motorSpeed = defaultMotorForce * -leg1Koeficient;
            leg1.motor = motor;

            motor = leg2.motor;
            motor.motorSpeed = defaultMotorForce * -leg2Koeficient;
            leg2.motor = motor;
        }
    }

    public void ChangeState()
    {
        expanding = !expanding;
    }
}
