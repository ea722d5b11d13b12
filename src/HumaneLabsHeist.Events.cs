/*
 * Handles the script's key presses and shutdown cleanup, and declares shared enums,
 * relationship-group values and a help-text helper for the mission. Pressing J may fire a native
 * call while the handbrake control is held. When DEBUG is set, pressing J also copies the player's
 * position and heading to the clipboard, or the vehicle's if the player is in one, as a
 * float-literal string. When the script ends, OnShutdown deletes the character peds, blips and
 * prop entities and resets the camera, tasks and music.
 */
using System;
using System.Linq;
using GTA;
using GTA.Native;
using GTA.Math;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
namespace HumaneLabsHeist
{
	public partial class HumaneLabsHeist : Script
	{
		public enum PathnodeFlags
		{
			Slow = 1,
			Two = 2,
			Intersection = 4,
			Eight = 8,
			/// <summary>
			/// Equals Intersection plus Eight (4 + 8), so as a bit mask it matches nodes carrying
			/// both of those bits.
			/// </summary>
			SlowTraffic = 12,
			ThirtyTwo = 32,
			Freeway = 64,
			FourWayIntersection = 128,
			BigIntersectionLeft = 512,
		}

        /// <summary>
        /// Static initializers run once, when the class is first used; this one creates the
        /// "enemies" relationship group and keeps the value the game returns for it.
        /// </summary>
        public static int enemiesTeam = World.AddRelationshipGroup("enemies");
        /// <summary>
        /// Holds the game's GET_HASH_KEY hash of the string "PLAYER"; no new group is created here.
        /// </summary>
        public static int playersTeam = Function.Call<int>(Hash.GET_HASH_KEY, "PLAYER");

        private void onKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.J)
            {
                // The handbrake check runs only when this native returns false, and the control is
                // read through control group 2.
                if (!Function.Call<bool>((Hash)8938107252012227927L))
                {
                    if (Game.IsControlPressed(2, GTA.Control.VehicleHandbrake))
                    {
                        Function.Call(unchecked((Hash)(-4096261949571172242L)), true);
                    }
                }
                if(DEBUG)
                {
                    if(Game.Player.Character != null)
                    {
                        Thread thread;
                        string text;
                        // In a vehicle, the seat status and model values are shown as
                        // notifications before the vehicle's coordinates are read; on foot, the
                        // character's own coordinates and heading are used instead.
                        if (Game.Player.Character.IsInVehicle())
                        {
                            UI.Notify(Game.Player.Character.CurrentVehicle.IsSeatFree(VehicleSeat.Any).ToString());
                            UI.Notify(Function.Call<int>((Hash)3087559591220014500L, Game.Player.Character.CurrentVehicle.Model.Hash).ToString());
                            if(Game.Player.Character.CurrentVehicle != null)
                                UI.Notify(Game.Player.Character.CurrentVehicle.Model.Hash.ToString());
                            // Clipboard.SetText needs a single-threaded apartment, so the copy
                            // runs on a new thread set to STA and joined before the handler
                            // returns.
                            // The text is read first, here on the script thread, where game calls
                            // belong.
                            text = Game.Player.Character.CurrentVehicle.Position.X.ToString() + "f, " + Game.Player.Character.CurrentVehicle.Position.Y.ToString() + "f, " + Game.Player.Character.CurrentVehicle.Position.Z.ToString() + "f, "
                            + Game.Player.Character.CurrentVehicle.Heading.ToString();
                        }
                        else
                        {
                            Function.Call(unchecked((Hash)(-4096261949571172242L)));
                            // Each coordinate is followed by "f, " and the heading comes last; for
                            // position (10.5, -3, 20) and heading 90 the text is "10.5f, -3f, 20f,
                            // 90", ready to paste as float arguments. Numbers are formatted with
                            // ToString() in the current culture.
                            text = Game.Player.Character.Position.X.ToString() + "f, " + Game.Player.Character.Position.Y.ToString() + "f, " + Game.Player.Character.Position.Z.ToString() + "f, "
                            + Game.Player.Character.Heading.ToString();
                        }
                        thread = new Thread(() => Clipboard.SetText(text));

                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                        // Joining blocks the script tick until the clipboard write finishes.
                        thread.Join();
                    }
                }
            }
        }

        /// <summary>
        /// Values are numbered from 0 in declaration order, so NotStarted is 0 and is the default
        /// value of an unset field of this type.
        /// </summary>
        private enum missionState
		{
			NotStarted,Start1, cutscene2, FIBSpawn, FIBSpawn2, NotStarted2
			, Insurgentspawn, StealInsurgent, StealInsurgent2, StealInsurgent3, InsurgentDeliver,
			midcutscene, NotStarted3, Acarrierlocation, ACarrierPeds, ACarrierPeds2, breakertripped,
			ConsoleHack, HydraSteal, HydraDeliver, NotStarted4, ValkyrieSpawn, VPedTasks, ValkyrieSteal,
			ValkyrieDeliver, NotStarted5, EMPDeliver, EMPDeliver2, EMPDelivered, FinaleCutsceneint, NotStarted6,
			ValkyrieEnter, ValkyrieTask, ValkyrieTask2, ValkyrieTask3, Raid1, Raid2, Raid3, Raid4,
			LeaveHL,LeaveHL2, WaterDive, Swimming, FinaleCutsceneExt,FinaleCutsceneExt2, FinaleCutsceneCel
        }

		
		/// <summary>
		/// Each character's blip is removed before its ped is deleted, while the ped still holds
		/// it; the phone and each board or picture prop is deleted only when its field is set.
		/// </summary>
		private void OnShutdown(object sender, EventArgs e)
		{
            if (Michael != null)
            {
                Michael.CurrentBlip.Remove();
                Michael.Delete();
            }
            if (Franklin != null)
            {
                Franklin.CurrentBlip.Remove();
                Franklin.Delete();
            }
            if (Trevor != null)
            {
                Trevor.CurrentBlip.Remove();
                Trevor.Delete();
            }
			ApartInfoBlip.Remove();
			RemovePeds();
			Game.Player.Character.Task.ClearAll();
			// Setting the rendering camera to null hands the view back to the gameplay camera.
			World.RenderingCamera = null;
			missionBlip.Remove();
			Function.Call(Hash.TRIGGER_MUSIC_EVENT, "GTA_ONLINE_STOP_SCORE");
			if(Phone != null)
			{
				Phone.Delete();
			}
            if (PrepMap != null)
            {
                PrepMap.Delete();
            }
            if (PrepPic5 != null)
            {
                PrepPic5.Delete();
            }
            if (PrepPic4 != null)
            {
                PrepPic4.Delete();
            }
            if (PrepPic3 != null)
            {
                PrepPic3.Delete();
            }
            if (PrepPic1 != null)
            {
                PrepPic1.Delete();
            }
            if (PrepPic2 != null)
            {
                PrepPic2.Delete();
            }
            if (PrepBoard != null)
            {
                PrepBoard.Delete();
            }
        }
        private static float Speed = 0.0f;


		/// <summary>
		/// Shows text in the help box by passing it as a single "STRING" text component between the
		/// begin and end help commands.
		/// </summary>
		public static void DisplayHelpText(string text)
		{
			Function.Call(Hash.BEGIN_TEXT_COMMAND_DISPLAY_HELP, "STRING");
			Function.Call(Hash.ADD_TEXT_COMMAND_COMPONENT_SCALEFORM_TEXT, text);
			Function.Call(Hash.END_TEXT_COMMAND_DISPLAY_HELP, 0, 0, 1, -1);
		}
	}
}
