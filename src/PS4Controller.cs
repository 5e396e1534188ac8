using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions on the PS4 pad (in Unity, generated from the input actions asset).
/// </summary>
public class PS4Controller
{
    public GamePlayActions GamePlay = new GamePlayActions();

    public class GamePlayActions
    {
        /// <summary>
        /// A new action stays disabled until Enable is called.
        /// </summary>
        public InputAction Move = new InputAction("Move", binding: "<Gamepad>/leftStick");
        public InputAction Rotation = new InputAction("Rotation", binding: "<Gamepad>/rightStick");
        public InputAction Fire = new InputAction("Fire", binding: "<Gamepad>/rightTrigger"); //R2
        public InputAction Shoot_rady = new InputAction("Shoot_rady", binding: "<Gamepad>/leftTrigger"); //L2, aim
        public InputAction Close = new InputAction("Close", binding: "<Gamepad>/start"); //Options

        /// <summary>
        /// A fresh array is built on each read, so Enable and Disable reach whatever the five
        /// fields hold at that moment.
        /// </summary>
        InputAction[] All => new[] { Move, Rotation, Fire, Shoot_rady, Close };

        public void Enable()
        {
            foreach (var action in All) action.Enable();
        }

        public void Disable()
        {
            foreach (var action in All) action.Disable();
        }
    }
}
