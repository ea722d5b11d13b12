/*
 * Helper routines for the heist script: a synchronized keycard animation that advances
 * missionProgress, upkeep of the hostile peds held in pedList and in numbered Cop, Sec and ACGuard
 * fields, screen drawing and progress-bar math, map and model loading, road-based driving speed,
 * and music cues. ArmPeds gives each listed ped the blip that CheckPeds and RemovePeds later
 * remove when they drop peds from pedList. DriverSpeed reads GetRoadSpeed and keeps the last limit
 * it applied in the shared static Speed field. Some methods hold up the script while they wait:
 * MichaelKeyCard yields until its scene's first clip ends, and RequestModel waits until a found
 * model is loaded.
 */
using GTA;
using GTA.Native;
using GTA.Math;
using NativeUI;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace HumaneLabsHeist
{
    public partial class HumaneLabsHeist : Script
    {
        /// <summary>
        /// Runs the keycard swipe only once Michael stands within 1 unit of the fixed spot. Farther
        /// away it does nothing and missionProgress is unchanged, so the caller has to keep
        /// checking until he arrives. In range it plays the enter clip with the card in his left
        /// hand, switches him to the looping clip and moves the mission to Raid2.
        /// </summary>
        void MichaelKeyCard()
        {      
            if (Michael.Position.DistanceTo(new Vector3(3531.862f, 3667.084f, 28.11628f)) < 1f)
            {
                // Clearing his tasks first stops any walk or other task from competing with the
                // scene task.
                Michael.Task.ClearAll();
                // The scene anchor sits about 0.83 units along X from the trigger spot with
                // heading 265.15, so the clip places Michael relative to that anchor rather than
                // where he happens to stand.
                KeyCardAnim1 = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, 3532.696f, 3667.132f, 28.4189f, 0.0, 0.0, 265.1548f, 2);
                Function.Call(Hash.TASK_SYNCHRONIZED_SCENE, Michael, KeyCardAnim1, LoadDict("anim@heists@humane_labs@finale@keycards"), "ped_a_enter", 1f, -1f, 3341, 16, 1148846080, 0);
                // The card is spawned at an unrelated spot; that position does not matter because
                // the next call attaches it to Michael's left hand with zero offset and rotation.
                KeyCard2 = World.CreateProp(RequestModel("ch_prop_swipe_card_01a"), new Vector3(266.6945f, 215.1253f, 110.2829f), new Vector3(1, 0, 0), false, false);
                Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, KeyCard2, Michael, Michael.GetBoneIndex(Bone.PH_L_Hand), 0f, 0f, 0f, 0f, 0f, 0f, 0, 0, 0, 0, 2, 1);
                Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, KeyCard2, "ped_b_enter_keycard", "anim@heists@humane_labs@finale@keycards", 1000.0, 1, 1, 1, 0, 0);
                // The enter clip plays through before the loop clip is given.
                while (Function.Call<bool>(Hash.IS_SYNCHRONIZED_SCENE_RUNNING, KeyCardAnim1) && Function.Call<float>(Hash.GET_SYNCHRONIZED_SCENE_PHASE, KeyCardAnim1) < 1f) Script.Yield();
                // Reusing KeyCardAnim1 for the loop clip keeps Michael on the same anchor, and the
                // card stays attached to his hand.
                Function.Call(Hash.TASK_SYNCHRONIZED_SCENE, Michael, KeyCardAnim1, LoadDict("anim@heists@humane_labs@finale@keycards"), "ped_a_enter_loop", 1f, -1f, 3341, 16, 1148846080, 0);
                // Setting Raid2 after the loop starts is what moves the mission on, and it happens
                // only on the call that found Michael in range.
                missionProgress = missionState.Raid2;
            }           
        }

        /// <summary>
        /// Converts a game heading in degrees into a flat unit vector, with 0 (north) giving (0,1,0)
        /// and 90 (west) giving (-1,0,0). Adding 360 to negative headings leaves the result the
        /// same, since sin and cos repeat every 360 degrees.
        /// </summary>
        Vector3 HeadingToDirection(float heading)
        {
            if (heading < 0)
                heading += 360;

            float radians = (float)(heading * Math.PI / 180);
            // For heading 270 the radians are about 4.712, sin gives -1 and cos about 0, so the
            // result is about (1,0,0), pointing east.
            return new Vector3(-(float)Math.Sin(radians), (float)Math.Cos(radians), 0f);
        }

        /// <summary>
        /// Turns each non-null ped in pedList into an armed enemy: an equipped assault rifle with
        /// 1000 rounds, armour of 100, a red blip named Enemy and the enemiesTeam relationship
        /// group. Every ped gets the same setup whatever its place in the list; null entries are
        /// skipped and an empty list does nothing.
        /// </summary>
        void ArmPeds()
        {
            if (pedList.Count > 0)
            {
                int i = 0;
                foreach (var item in pedList)
                {
                    if (i == 0)
                    {
                        if (item != null)
                        {
                            item.Weapons.Give(WeaponHash.AssaultRifle, 1000, true, true);
                            item.Armor = 100;
                            // The blip added here is what CheckPeds and RemovePeds later remove
                            // through CurrentBlip.
                            item.AddBlip();
                            item.CurrentBlip.Sprite = BlipSprite.Enemy;
                            item.CurrentBlip.Color = BlipColor.Red;
                            item.CurrentBlip.Name = "Enemy";
                            item.RelationshipGroup = enemiesTeam;
                        }
                    }
                    else
                    {
                        if (item != null)
                        {
                            item.Weapons.Give(WeaponHash.AssaultRifle, 1000, true, true);
                            item.Armor = 100;
                            item.AddBlip();
                            item.CurrentBlip.Sprite = BlipSprite.Enemy;
                            item.CurrentBlip.Color = BlipColor.Red;
                            item.CurrentBlip.Name = "Enemy";
                            item.RelationshipGroup = enemiesTeam;
                        }
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Drops dead peds from pedList, removing each one's blip and marking it no longer needed
        /// so the game may clean it up. Living peds and null entries stay in the list.
        /// </summary>
        void CheckPeds()
        {
            if (pedList.Count > 0)
            {
                // Iterating over a ToList copy lets pedList.Remove run inside the loop; removing
                // from the list being enumerated would throw InvalidOperationException.
                foreach (var item in pedList.ToList())
                {
                    if (item != null)
                    {
                        if (item.IsDead)
                        {
                            item.CurrentBlip.Remove();
                            item.MarkAsNoLongerNeeded();
                            pedList.Remove(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases every non-null ped in pedList whether alive or dead, in the same way CheckPeds
        /// releases the dead ones. Null entries are left in the list, so Count can stay above zero
        /// afterwards.
        /// </summary>
        void RemovePeds()
        {
            if (pedList.Count > 0)
            {
                foreach (var item in pedList.ToList())
                {
                    if (item != null)
                    {
                        item.CurrentBlip.Remove();
                        item.MarkAsNoLongerNeeded();
                        pedList.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Orders every non-null ped in pedList to shoot at the player's current character.
        /// AlwaysKeepTask and BlockPermanentEvents keep them on that order instead of reacting on
        /// their own to world events.
        /// </summary>
        void TasksPeds()
        {
            if (pedList.Count > 0)
            {
                foreach (var item in pedList.ToList())
                {
                    if (item != null)
                    {
                        item.Task.ShootAt(Game.Player.Character);
                        item.AlwaysKeepTask = true;
                        item.BlockPermanentEvents = true;
                    }
                }
            }
        }

        /// <summary>
        /// Requests the texture dictionary on every call and draws only once it reports loaded, so
        /// the first frames may draw nothing. DRAW_SPRITE shows the sprite for a single frame, so
        /// the caller must call this every frame. Rotation is fixed at 0 and the position is the
        /// sprite's centre in screen fractions.
        /// </summary>
        void drawSprite(string textureDict, string textureName, float screenX, float screenY, float width, float height, int r, int g, int b, int alpha)
        {
            Function.Call(Hash.REQUEST_STREAMED_TEXTURE_DICT, textureDict, 0);
            if (Function.Call<bool>(Hash.HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Function.Call(Hash.DRAW_SPRITE, textureDict, textureName, screenX, screenY, width, height, 0, r, g, b, alpha, 0);
            }
        }

        /// <summary>
        /// Draws one frame of literal text: the STRING entry with a player-name substring passes
        /// the text through without a label lookup. The scale argument is used as the right wrap
        /// edge for SET_TEXT_WRAP, and no text size is set here. The calls must come in this order,
        /// with DRAW_TEXT last.
        /// </summary>
        void drawText(string text, float x, float y, float scale, int r, int g, int b)
        {
            Function.Call(Hash.SET_TEXT_ENTRY, "STRING");
            Function.Call(Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, text);
            Function.Call(Hash.SET_TEXT_COLOUR, r, g, b, 255);
            Function.Call(Hash.SET_TEXT_WRAP, 0.0f, scale);
            Function.Call(Hash.DRAW_TEXT, x, y, 0.1);
        }

        /// <summary>
        /// Width of the filled part of the progress bar, with widths as the full width and percent
        /// as the fraction filled. With widths 0.1, a percent of 0.25 gives 0.025.
        /// </summary>
        float progresswidth(float percent)
        {
            return widths * percent;
        }

        /// <summary>
        /// Centre X of the filled part, moving from 0.9 at percent 0 to 0.94 at percent 1. Its left
        /// edge is 0.9 + 0.04p - widths*p/2, which stays at 0.9 for every p only when widths is
        /// 0.08.
        /// </summary>
        float progressxcoord(float percent)
        {
            return 0.9f + 0.04f * percent;
        }

        /// <summary>
        /// Requests the map groups for the carrier, its interiors and its distant and LOD lights;
        /// nothing in this code removes them again.
        /// </summary>
        public void LoadCarrier()
        {
            Function.Call(Hash.REQUEST_IPL, "hei_carrier");
            Function.Call(Hash.REQUEST_IPL, "hei_carrier_DistantLights");
            Function.Call(Hash.REQUEST_IPL, "hei_Carrier_int1");
            Function.Call(Hash.REQUEST_IPL, "hei_Carrier_int2");
            Function.Call(Hash.REQUEST_IPL, "hei_Carrier_int3");
            Function.Call(Hash.REQUEST_IPL, "hei_Carrier_int4");
            Function.Call(Hash.REQUEST_IPL, "hei_Carrier_int5");
            Function.Call(Hash.REQUEST_IPL, "hei_Carrier_int6");
            Function.Call(Hash.REQUEST_IPL, "hei_carrier_LODLights");
        }

        /// <summary>
        /// Requests a model by hash and, if the model exists in the game files and is valid, waits
        /// in 50 ms steps until it is loaded. Otherwise it releases the request and still returns
        /// the model, so a caller receives an unloaded model rather than null and must check it
        /// before spawning.
        /// </summary>
        public Model RequestModel(int Name)
        {
            var model = new Model(Name);
            // This overload and the VehicleHash one pass 10000 ms to Request. The PedHash and
            // string overloads pass 250, so for them the loop below may do more of the waiting.
            model.Request(10000);
            if (model.IsInCdImage && model.IsValid)
            {
                while (!model.IsLoaded) Script.Wait(50);
                return model;
            }
            else
            {
                model.MarkAsNoLongerNeeded();
                return model;
            }
        }

        /// <summary>
        /// Same steps as the int overload, for ped models.
        /// </summary>
        public Model RequestModel(GTA.Native.PedHash Name)
        {
            var model = new Model(Name);
            model.Request(250);
            if (model.IsInCdImage && model.IsValid)
            {
                while (!model.IsLoaded) Script.Wait(50);
                return model;
            }
            else
            {
                model.MarkAsNoLongerNeeded();
                return model;
            }
        }

        /// <summary>
        /// Same steps as the int overload, for vehicle models.
        /// </summary>
        public Model RequestModel(GTA.Native.VehicleHash Name)
        {
            var model = new Model(Name);
            model.Request(10000);
            if (model.IsInCdImage && model.IsValid)
            {
                while (!model.IsLoaded) Script.Wait(50);
                return model;
            }
            else
            {
                model.MarkAsNoLongerNeeded();
                return model;
            }
        }

        /// <summary>
        /// Same steps as the int overload, looked up by model name; MichaelKeyCard uses it for the
        /// card prop.
        /// </summary>
        public Model RequestModel(string Name)
        {
            var model = new Model(Name);
            model.Request(250);
            if (model.IsInCdImage && model.IsValid)
            {
                while (!model.IsLoaded) Script.Wait(50);
                return model;
            }
            else
            {
                model.MarkAsNoLongerNeeded();
                return model;
            }
        }

        /// <summary>
        /// Adjusts a driver's speed to the road ahead, but only when p is the one driving v,
        /// compared by handle. It samples the road at v.Position + v.Velocity, about where the car
        /// will be one second later. The ped's speeds change only when that limit differs from the
        /// static Speed.
        /// </summary>
        static void DriverSpeed(Ped p, Vehicle v)
            {
                if (v != null && p != null)
                {
                    if (v.Driver.Handle == p.Handle)
                    {
                        float newSpeed = GetRoadSpeed(v.Position + v.Velocity);

                        // Comparing with the stored Speed means a stretch of road with one limit
                        // triggers one update rather than one per frame. Because Speed is static,
                        // calls for drivers on roads with different limits overwrite each other's
                        // value.
                        if (newSpeed != Speed)
                        {
                            float brakeIntensity = 0.01f;
                            Speed = newSpeed;

                            // The cap goes to the new limit. When the car is faster than that, the
                            // cruise speed is set just below its current speed, so the cap is what
                            // slows the car down to the limit.
                            p.MaxDrivingSpeed = Speed;
                            if (v.Speed > Speed)
                            {
                                // With the car at 20 and a 0.016 s frame, DrivingSpeed becomes 20
                                // - 0.01*0.016 = 19.99984.
                                p.DrivingSpeed = v.Speed - (brakeIntensity * Game.LastFrameTime);
                            }
                            else
                            {
                                p.DrivingSpeed = Speed;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns a speed for the road at pos: 5 when no node properties are found, otherwise
            /// a value chosen from the node's flags and reduced for a switched-off node. A base of
            /// 8 applies when no flag bit is set.
            /// </summary>
            public static float GetRoadSpeed(Vector3 pos)
            {
                var outDensity = new OutputArgument();
                var outFlags = new OutputArgument();

                var got = Function.Call<bool>(Hash.GET_VEHICLE_NODE_PROPERTIES, pos.X, pos.Y, pos.Z, outDensity, outFlags);

                if (got)
                {
                    int density = outDensity.GetResult<int>(), roadFlag = outFlags.GetResult<int>();

                    float newSpeed = 8;

                    // Each enum value whose bits overlap the node's flags overwrites newSpeed.
                    // Enum.GetValues returns the values in ascending order, so when several match,
                    // the highest matching value wins, and a match not named in the switch resets
                    // the speed to 8. An enum value of 0 never matches.
                    foreach (PathnodeFlags flags in Enum.GetValues(typeof(PathnodeFlags)))
                    {
                        if (((int)flags & roadFlag) != 0)
                        {
                            switch (flags)
                            {
                                case PathnodeFlags.Two:
                                    newSpeed = 16;
                                    break;
                                case PathnodeFlags.Freeway:
                                    newSpeed = 35;
                                    break;
                                case PathnodeFlags.Slow:
                                    newSpeed = 9;
                                    break;
                                case PathnodeFlags.Eight:
                                    newSpeed = 16;
                                    break;
                                case PathnodeFlags.SlowTraffic:
                                    newSpeed = 14;
                                    break;
                                case PathnodeFlags.FourWayIntersection:
                                    newSpeed = 11;
                                    break;
                                case PathnodeFlags.Intersection:
                                    newSpeed = 11;
                                    break;
                                default:
                                    newSpeed = 8;
                                    break;
                            }
                        }
                    }

                    var node = Function.Call<int>(Hash.GET_NTH_CLOSEST_VEHICLE_NODE_ID, pos.X, pos.Y, pos.Z, 1, 1, 200f, 200f);

                    if (Function.Call<bool>(Hash.GET_VEHICLE_NODE_IS_SWITCHED_OFF, node))
                    {
                        // Only speeds above 9 are cut by 30 percent: 35 becomes 24.5, 16 becomes
                        // 11.2 and 11 becomes 7.7, while 9 and 8 are kept.
                        if (newSpeed > 9)
                            newSpeed *= 0.7f;
                    }
                    return newSpeed;
                }
                return 5;
            }

        /// <summary>
        /// Releases each of the ten Cop fields whose ped has health exactly 0, removing its blip
        /// and marking it no longer needed. It tests Health == 0 rather than IsDead as CheckPeds
        /// does. The fields keep their references, so a ped handled once passes the same test on
        /// later calls.
        /// </summary>
        public void CheckCopPeds()
        {
            if (Cop1 != null && Cop1.Health == 0)
            {
                Cop1.CurrentBlip.Remove();
                Cop1.MarkAsNoLongerNeeded();
            }
            if (Cop2 != null && Cop2.Health == 0)
            {
                Cop2.CurrentBlip.Remove();
                Cop2.MarkAsNoLongerNeeded();
            }
            if (Cop3 != null && Cop3.Health == 0)
            {
                Cop3.CurrentBlip.Remove();
                Cop3.MarkAsNoLongerNeeded();
            }
            if (Cop4 != null && Cop4.Health == 0)
            {
                Cop4.CurrentBlip.Remove();
                Cop4.MarkAsNoLongerNeeded();
            }
            if (Cop5 != null && Cop5.Health == 0)
            {
                Cop5.CurrentBlip.Remove();
                Cop5.MarkAsNoLongerNeeded();
            }
            if (Cop6 != null && Cop6.Health == 0)
            {
                Cop6.CurrentBlip.Remove();
                Cop6.MarkAsNoLongerNeeded();
            }
            if (Cop7 != null && Cop7.Health == 0)
            {
                Cop7.CurrentBlip.Remove();
                Cop7.MarkAsNoLongerNeeded();
            }
            if (Cop8 != null && Cop8.Health == 0)
            {
                Cop8.CurrentBlip.Remove();
                Cop8.MarkAsNoLongerNeeded();
            }
            if (Cop9 != null && Cop9.Health == 0)
            {
                Cop9.CurrentBlip.Remove();
                Cop9.MarkAsNoLongerNeeded();
            }
            if (Cop10 != null && Cop10.Health == 0)
            {
                Cop10.CurrentBlip.Remove();
                Cop10.MarkAsNoLongerNeeded();
            }
        }

        /// <summary>
        /// Same release for the ten Sec fields, also tested by Health == 0.
        /// </summary>
        public void CheckSecPeds()
        {
            if (Sec1 != null && Sec1.Health == 0)
            {
                Sec1.CurrentBlip.Remove();
                Sec1.MarkAsNoLongerNeeded();
            }
            if (Sec2 != null && Sec2.Health == 0)
            {
                Sec2.CurrentBlip.Remove();
                Sec2.MarkAsNoLongerNeeded();
            }
            if (Sec3 != null && Sec3.Health == 0)
            {
                Sec3.CurrentBlip.Remove();
                Sec3.MarkAsNoLongerNeeded();
            }
            if (Sec4 != null && Sec4.Health == 0)
            {
                Sec4.CurrentBlip.Remove();
                Sec4.MarkAsNoLongerNeeded();
            }
            if (Sec5 != null && Sec5.Health == 0)
            {
                Sec5.CurrentBlip.Remove();
                Sec5.MarkAsNoLongerNeeded();
            }
            if (Sec6 != null && Sec6.Health == 0)
            {
                Sec6.CurrentBlip.Remove();
                Sec6.MarkAsNoLongerNeeded();
            }
            if (Sec7 != null && Sec7.Health == 0)
            {
                Sec7.CurrentBlip.Remove();
                Sec7.MarkAsNoLongerNeeded();
            }
            if (Sec8 != null && Sec8.Health == 0)
            {
                Sec8.CurrentBlip.Remove();
                Sec8.MarkAsNoLongerNeeded();
            }
            if (Sec9 != null && Sec9.Health == 0)
            {
                Sec9.CurrentBlip.Remove();
                Sec9.MarkAsNoLongerNeeded();
            }
            if (Sec10 != null && Sec10.Health == 0)
            {
                Sec10.CurrentBlip.Remove();
                Sec10.MarkAsNoLongerNeeded();
            }
        }

        /// <summary>
        /// Same release for the seventeen ACGuard fields, also tested by Health == 0.
        /// </summary>
        public void CheckACGuardPeds()
        {
            if (ACGuard1 != null && ACGuard1.Health == 0)
            {
                ACGuard1.CurrentBlip.Remove();
                ACGuard1.MarkAsNoLongerNeeded();
            }
            if (ACGuard2 != null && ACGuard2.Health == 0)
            {
                ACGuard2.CurrentBlip.Remove();
                ACGuard2.MarkAsNoLongerNeeded();
            }
            if (ACGuard3 != null && ACGuard3.Health == 0)
            {
                ACGuard3.CurrentBlip.Remove();
                ACGuard3.MarkAsNoLongerNeeded();
            }
            if (ACGuard4 != null && ACGuard4.Health == 0)
            {
                ACGuard4.CurrentBlip.Remove();
                ACGuard4.MarkAsNoLongerNeeded();
            }
            if (ACGuard5 != null && ACGuard5.Health == 0)
            {
                ACGuard5.CurrentBlip.Remove();
                ACGuard5.MarkAsNoLongerNeeded();
            }
            if (ACGuard6 != null && ACGuard6.Health == 0)
            {
                ACGuard6.CurrentBlip.Remove();
                ACGuard6.MarkAsNoLongerNeeded();
            }
            if (ACGuard7 != null && ACGuard7.Health == 0)
            {
                ACGuard7.CurrentBlip.Remove();
                ACGuard7.MarkAsNoLongerNeeded();
            }
            if (ACGuard8 != null && ACGuard8.Health == 0)
            {
                ACGuard8.CurrentBlip.Remove();
                ACGuard8.MarkAsNoLongerNeeded();
            }
            if (ACGuard9 != null && ACGuard9.Health == 0)
            {
                ACGuard9.CurrentBlip.Remove();
                ACGuard9.MarkAsNoLongerNeeded();
            }
            if (ACGuard10 != null && ACGuard10.Health == 0)
            {
                ACGuard10.CurrentBlip.Remove();
                ACGuard10.MarkAsNoLongerNeeded();
            }
            if (ACGuard11 != null && ACGuard11.Health == 0)
            {
                ACGuard11.CurrentBlip.Remove();
                ACGuard11.MarkAsNoLongerNeeded();
            }
            if (ACGuard12 != null && ACGuard12.Health == 0)
            {
                ACGuard12.CurrentBlip.Remove();
                ACGuard12.MarkAsNoLongerNeeded();
            }
            if (ACGuard13 != null && ACGuard13.Health == 0)
            {
                ACGuard13.CurrentBlip.Remove();
                ACGuard13.MarkAsNoLongerNeeded();
            }
            if (ACGuard14 != null && ACGuard14.Health == 0)
            {
                ACGuard14.CurrentBlip.Remove();
                ACGuard14.MarkAsNoLongerNeeded();
            }
            if (ACGuard15 != null && ACGuard15.Health == 0)
            {
                ACGuard15.CurrentBlip.Remove();
                ACGuard15.MarkAsNoLongerNeeded();
            }
            if (ACGuard16 != null && ACGuard16.Health == 0)
            {
                ACGuard16.CurrentBlip.Remove();
                ACGuard16.MarkAsNoLongerNeeded();
            }
            if (ACGuard17 != null && ACGuard17.Health == 0)
            {
                ACGuard17.CurrentBlip.Remove();
                ACGuard17.MarkAsNoLongerNeeded();
            }
        }

        /// <summary>
        /// Sends the finale music cues, with the silo finale start event first and then the
        /// gunrunning deal event.
        /// </summary>
        void PacTrack_Finale()
        {
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "MP_MC_CMH_SILO_FINALE_START");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_DEAL");
        }

        /// <summary>
        /// Sends six music events in a single call, and the game receives them in the order listed.
        /// </summary>
        void PacTrack()
        {
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "MP_MC_START_HEIST_8");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_DEAL");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_LAND");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_HELI");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_JUMP");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_VAN");
        }

        void PacTrack_2()
        {
            // Same sequence as PacTrack except for the first event.
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "MP_MC_START_HEIST_FIN_NEW");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_DEAL");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_LAND");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_HELI");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_JUMP");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_VAN");
        }

        /// <summary>
        /// Sends four music events, starting with the sightseer mid cue and then three gunrunning
        /// cues in order.
        /// </summary>
        void PacTrack2()
        {
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BG_SIGHTSEER_MID");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_VAN");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_STEAL");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "BKR_GUNRUN_RIVAL_DELIVER");
        }

        /// <summary>
        /// Sends the two drop-zone action cues, normal before high.
        /// </summary>
        void PacTrack3()
        {
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_ACTION");
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "DROPZONE_ACTION_HIGH");
        }
    }
}
