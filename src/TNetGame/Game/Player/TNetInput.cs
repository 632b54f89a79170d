/*
 * Static input state shared across the game: a control mode, four arrow-key flags, and a joystick
 * direction and intensity. Reset clears the key and joystick values.
 */
using UnityEngine;

namespace Assets.Game.Scripts.TNetGame.Game.Player
{
	/// <summary>
	/// TNet输入
	/// </summary>
	public class TNetInput
	{
		#region 控制模式
		public static ControlMode CONTROL_MODE = ControlMode.Button;		// 控制模式
		#endregion

		#region 键盘输入方向
		public static bool KEY_UP = false;		// 箭头上
		public static bool KEY_DOWN = false;	// 箭头下
		public static bool KEY_LEFT = false;	// 箭头左
		public static bool KEY_RIGHT = false;	// 箭头右
		#endregion

		#region 手柄输入方向
		public static bool IS_JOYSTICK_CONTROL = false;			// 手柄控制中
		public static Vector3 JOYSTICK_DIRECTION = Vector3.zero;	// 手柄的角度方向
		public static float JOYSTICK_INTENSITY = 0;				// 手柄的方向力度
		#endregion

		/// <summary>
		/// 复原
		/// </summary>
		public static void Reset() {
			// CONTROL_MODE is not touched, so a chosen mode survives a reset.
			KEY_UP = KEY_DOWN = KEY_LEFT = KEY_RIGHT = false;
			IS_JOYSTICK_CONTROL = false;
			JOYSTICK_DIRECTION = Vector3.zero;
			JOYSTICK_INTENSITY = 0;
		}
	}
}
