/*
 * Runs a multi-stage heist mission as a per-frame state machine. onTick switches on
 * missionProgress, and each case waits for a condition before moving to the next state: a
 * distance, entering a vehicle, a key press, a timed camera shot or an empty enemy list. Progress
 * across the six setup stages and the finale is kept in an ini file: Save writes HeistStage and
 * reloads it, and LoadIniFile maps that number to the state that waits at the start point. GoTo
 * moves missionBlip to mark each goal, Shot and the planning tour share ApartCam and
 * cutsceneswitch, and Enemy adds every enemy it spawns to pedList. Banners play a sound and then
 * draw for 300 frames inside the tick, so the state machine pauses while they show.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GTA;
using GTA.Native;
using GTA.Math;

namespace HumaneLabsHeist
{
    public partial class HumaneLabsHeist : Script
    {
        /// <summary>
        /// When true, LoadIniFile shows the loaded stage, or a load failure, as an on-screen
        /// notification.
        /// </summary>
        private bool DEBUG = false;
        /// <summary>
        /// Set true once, the first time the hacking bar reaches half, and set back to false when
        /// the player arrives at the console.
        /// </summary>
        private bool barperchalf = false;
        /// <summary>
        /// This width and the x coordinate below size and place the black background of the hacking
        /// bar drawn with drawSprite.
        /// </summary>
        private float widths = 0.08f;
        private float xcoord = 0.94f;
        /// <summary>
        /// Hacking progress from 0 to 1. Each frame that Context is held adds LastFrameTime / 10,
        /// so at about 0.0167 s per frame it takes roughly 600 frames, or ten seconds, to fill.
        /// </summary>
        private float barperc = 0;
        /// <summary>
        /// False until the first tick creates both blips. Nothing sets it back, so the blips are
        /// made only once per script run, even after the heist is replayed.
        /// </summary>
        private bool active = false;
        private int lastHelpTime = 0; // last time a help notification was sent
        private int helpInterval = 5000; //time between displaying help notifications

        //Objects
        public ScriptSettings Config;
        /// <summary>
        /// Created and loaded on the first MissionPassed_2 frame and then reused for every later
        /// frame of that banner.
        /// </summary>
        private Scaleform passedScale;

        //Bools
        private bool ApartInfo;

        //Cutscene switches
        private int cutsceneswitch = 0;

        //Ints
        private int HeistStage;

        //Apart anims
        private int ApartInfoSwitch = 0;

        //Strings
        public string DictToUse;
        //Text
        private UIText myUIText;
        //Blips
        private Blip missionBlip;
        /// <summary>
        /// Marks location, where the planning prompt is offered. It is created on the first tick
        /// and is never moved or removed.
        /// </summary>
        private Blip ApartInfoBlip;

        //Heist Stage 1 Peds
        private Ped Cop1;
        private Ped Cop2;
        private Ped Cop3;
        private Ped Cop4;
        private Ped Cop5;
        private Ped Cop6;
        private Ped Cop7;
        private Ped Cop8;
        private Ped Cop9;
        private Ped Cop10;

        private Ped Sec1;
        private Ped Sec2;
        private Ped Sec3;
        private Ped Sec4;
        private Ped Sec5;
        private Ped Sec6;
        private Ped Sec7;
        private Ped Sec8;
        private Ped Sec9;
        private Ped Sec10;

        //Heist Stage 2 peds
        private Ped ACGuard1;
        private Ped ACGuard2;
        private Ped ACGuard3;
        private Ped ACGuard4;
        private Ped ACGuard5;
        private Ped ACGuard6;
        private Ped ACGuard7;
        private Ped ACGuard8;
        private Ped ACGuard9;
        private Ped ACGuard10;
        private Ped ACGuard11;
        private Ped ACGuard12;
        private Ped ACGuard13;
        private Ped ACGuard14;
        private Ped ACGuard15;
        private Ped ACGuard16;
        private Ped ACGuard17;
        //Heist stage 3 vehs
        private Vehicle BuyerVehicle;
        private Vehicle Insurgent1;
        private Vehicle InsurgentEMP;

        //Heist stage 4 vehs
        private Vehicle HumaneTruck;
        private Vehicle Insurgent2;
        private Vehicle ChaseIns1;
        private Vehicle ChaseIns2;
        private Vehicle Dinghy;
        private Vehicle Hydra;
        private Vehicle Valkyrie;
        private Vehicle Valkyrie2;

        //Franklin/Trevor heist clothes
        private Ped Michael;
        private Ped Michael2;
        private Ped Franklin;
        private Ped Trevor;
        private Ped CutscenePed1;

        /// <summary>
        /// Every ped made by Enemy lands here, chase drivers included. Stages that need an area
        /// cleared wait for Count to reach 0.
        /// </summary>
        private List<Ped> pedList = new List<Ped>();

        //Apartment planning props
        private Prop PrepMap;
        private Prop PrepBoard;
        private Prop PrepPic1;
        private Prop PrepPic2;
        private Prop PrepPic3;
        private Prop PrepPic4;
        private Prop PrepPic5;
        private Prop EMP;

        //Positions

        //Setup
        private Vector3 locationBlip = new Vector3(290.0107f, -990.0250f, -93.78665f);
        /// <summary>
        /// The planning prompt appears within 2 m of location. The board props and the planning
        /// camera are placed relative to location2, about a metre higher. locationBlip above is the
        /// start point that every stage after planning returns to, within 3 m.
        /// </summary>
        private Vector3 location = new Vector3(-775.0162f, 312.5622f, 84.69814f);
        //Apart
        private Vector3 location2 = new Vector3(-774.8809f, 312.302f, 85.6982f);

        //Setup 1
        private Vector3 KeyCodeSite = new Vector3(105f, -744f, 45.7f);
        //Setup 2
        private Vector3 InsurgentYard = new Vector3(486f, -3110f, 6.1f);
        /// <summary>
        /// Arrival at the drop is measured from the stolen Insurgent, not from the player, with a 5
        /// m radius.
        /// </summary>
        private Vector3 InsurgentDrop = new Vector3(1399f, 3614f, 34.9f);
        //Setup 3
        private Vector3 CarrierDeck = new Vector3(3084f, -4686f, 27.3f);
        /// <summary>
        /// The player must stand within 1.5 m of the breaker and of the console. The Hydra spawns
        /// 20 units along +Y from CarrierDeck.
        /// </summary>
        private Vector3 CarrierBreaker = new Vector3(3089f, -4707f, 15f);
        private Vector3 CarrierConsole = new Vector3(3082f, -4691f, 27.3f);
        private Vector3 Airfield = new Vector3(1720f, 3255f, 41f);
        //Setup 4
        private Vector3 MilitaryBase = new Vector3(-2145f, 3020f, 32.8f);
        private Vector3 Helipad = new Vector3(1770f, 3240f, 42.1f);
        //Setup 5
        private Vector3 EMPDrop = new Vector3(3460f, 3670f, 33f);
        //Finale
        private Vector3 LabsLandingPad = new Vector3(3568f, 3792f, 30f);
        /// <summary>
        /// Finale checkpoints in order: SecondReader within 1 m, Lab within 2 m, LabsExit within 3
        /// m, then Shore and Water within 5 m each. The dinghy is spawned at DinghySpot.
        /// </summary>
        private Vector3 SecondReader = new Vector3(3536f, 3669f, 28.1f);
        private Vector3 Lab = new Vector3(3559f, 3674f, 28.1f);
        private Vector3 LabsExit = new Vector3(3597f, 3713f, 29.7f);
        private Vector3 Shore = new Vector3(3850f, 3720f, 1f);
        private Vector3 Water = new Vector3(3870f, 3730f, -2f);
        private Vector3 DinghySpot = new Vector3(3900f, 3740f, 0.5f);

        private System.Random rnd = new System.Random();

        //Anim Dicts
        public int Scene1;
        public int Scene2;
        public int KeyCardAnim1;
        /// <summary>
        /// Holds the synchronized scene id created when the player swipes the card at the second
        /// reader.
        /// </summary>
        public int KeyCardAnim2;
        public int KeyCardAnim3;
        public int KeyCardAnim4;
        public int KeyCardAnim5;
        public int KeyCardAnim6;

        public int ApartAnim;
        public int ApartAnim2;
        public int ApartAnim3;
        public int ApartAnim4;

        public bool Startedanim;

        public int Scene3;

        /// <summary>
        /// Set true as each of the two closing dinghy shots ends: the first flag after the shot on
        /// the boat, the second after the shot 10 units beyond it.
        /// </summary>
        public bool PlayedFinalAnim;
        public bool PlayedExitAnim;

        //Props
        public Prop Phone;
        /// <summary>
        /// Used for two different cards: the one picked up at the end of setup 1, and the one
        /// attached to the player's left hand at the second reader, which is deleted in the final
        /// state.
        /// </summary>
        public Prop KeyCard;
        public Prop KeyCard2;
        public Prop KeyPad;
        public Prop KeyPad2;
        public Prop Flare;

        //Cams
        public Camera ApartCam;

        //Anim Clothes
        public int iLocal_937 = -1;
        /// <summary>
        /// One "slot_drawable_texture" string for each ped component slot from 0 to 11, all
        /// starting at drawable 0, texture 0. SetPedOutfitCutscene fills it from one ped and
        /// GetPedOutfitCutscene applies it to another.
        /// </summary>
        public List<string> CutscenePed1Comp = new List<string>() { "0_0_0", "1_0_0", "2_0_0", "3_0_0", "4_0_0", "5_0_0", "6_0_0", "7_0_0", "8_0_0", "9_0_0", "10_0_0", "11_0_0" };

        //Mission State(s)
        private missionState missionProgress;
        /// <summary>
        /// Subscribes the per-frame handler and reads the saved stage before any tick runs, so
        /// missionProgress already points at the right state when onTick first fires.
        /// </summary>
        public HumaneLabsHeist()
        {
            Tick += onTick;
            LoadIniFile(@"scripts\HumaneLabsRaid.ini");
            KeyDown += onKeyDown;
            Aborted += OnShutdown;
        }
        /// <summary>
        /// Runs once a frame and acts on missionProgress, stage by stage. The first tick places the
        /// apartment and setup blips.
        /// </summary>
        private void onTick(object sender, EventArgs e)
        {
            Ped player = Game.Player.Character;
            // The blips are made here, not in the constructor. GoTo writes to missionBlip, and
            // every GoTo call in the switch below runs after this block.
            if (!active)
            {
                ApartInfoBlip = World.CreateBlip(location);
                missionBlip = World.CreateBlip(locationBlip);
                active = true;
            }
            switch (missionProgress)
            {
                // NotStarted has two phases, chosen by ApartInfo: waiting at location for the
                // prompt, then the timed tour of the planning board.
                case missionState.NotStarted:
                    if (!ApartInfo)
                    {
                        if (player.Position.DistanceTo(location) < 2f)
                        {
                            Help("Press ~INPUT_CONTEXT~ to plan the heist");
                            // Pressed is true only on the frame Context goes down, so one press
                            // starts the tour once even if the key is held.
                            if (Pressed())
                            {
                                ApartInfo = true;
                                // Layout around location2: the map 1 unit toward +X, four photos
                                // in a row 0.4 above the board at x offsets -0.6, -0.2, 0.2 and
                                // 0.6, and a fifth photo 0.4 below.
                                PrepBoard = SpawnProp("prop_planning_board", location2);
                                PrepMap = SpawnProp("prop_planning_map", location2 + new Vector3(1f, 0f, 0f));
                                PrepPic1 = SpawnProp("prop_planning_photo", location2 + new Vector3(-0.6f, 0f, 0.4f));
                                PrepPic2 = SpawnProp("prop_planning_photo", location2 + new Vector3(-0.2f, 0f, 0.4f));
                                PrepPic3 = SpawnProp("prop_planning_photo", location2 + new Vector3(0.2f, 0f, 0.4f));
                                PrepPic4 = SpawnProp("prop_planning_photo", location2 + new Vector3(0.6f, 0f, 0.4f));
                                PrepPic5 = SpawnProp("prop_planning_photo", location2 + new Vector3(0f, 0f, -0.4f));
                                // The camera sits 2 units toward -Y from the board, aims at it and
                                // takes over rendering. Stamping cutsceneswitch here makes the
                                // first prop change come a full helpInterval later.
                                ApartCam = World.CreateCamera(location2 + new Vector3(0f, -2f, 0f), Vector3.Zero, 50f);
                                ApartCam.PointAt(location2);
                                World.RenderingCamera = ApartCam;
                                ApartInfoSwitch = 0;
                                cutsceneswitch = Game.GameTime;
                            }
                        }
                    }
                    else if (Game.GameTime - cutsceneswitch >= helpInterval)
                    {
                        // One prop a helpInterval after the board: the map, then the five pictures.
                        Prop[] board = { PrepMap, PrepPic1, PrepPic2, PrepPic3, PrepPic4, PrepPic5 };
                        // The stamp is renewed every step, so each prop stays on screen for a
                        // whole interval rather than for a time measured from the start.
                        cutsceneswitch = Game.GameTime;
                        if (ApartInfoSwitch < board.Length)
                        {
                            ApartCam.PointAt(board[ApartInfoSwitch].Position);
                            ApartInfoSwitch++;
                        }
                        else
                        {
                            // Rendering goes back to the gameplay camera before ApartCam is
                            // destroyed. Save(1) reloads the ini, and LoadIniFile turns stage 1
                            // into Start1.
                            World.RenderingCamera = null;
                            ApartCam.Destroy();
                            ApartInfo = false;
                            Save(1);
                        }
                    }
                    break;
                case missionState.Start1:
                    // At the start point the stage banner holds the tick for 300 frames, then
                    // PacTrack runs, then the phone scene begins.
                    if (GoTo(locationBlip, 3f))
                    {
                        Run_Setup_1();
                        PacTrack();
                        missionProgress = missionState.cutscene2;
                    }
                    break;
                case missionState.cutscene2:
                    // The null check makes the phone spawn once. If its model is not loaded,
                    // SpawnProp returns null and the next tick tries again. The phone is attached
                    // to the right-hand bone.
                    if (Phone == null)
                    {
                        Phone = SpawnProp("prop_npc_phone", player.Position);
                        Attach(Phone, player, player.GetBoneIndex(Bone.PH_R_Hand));
                    }
                    // A 5000 ms shot framed on the player. The phone is removed only after the
                    // camera has been handed back.
                    if (Shot(player.Position, 5000))
                    {
                        Phone?.Delete();
                        Phone = null;
                        missionProgress = missionState.FIBSpawn;
                    }
                    break;
                case missionState.FIBSpawn:
                    // Enemies are spawned only once the player is within 100 m of the site, not as
                    // soon as the stage starts.
                    if (GoTo(KeyCodeSite, 100f))
                    {
                        // Twenty enemies with n from 1 to 20, each placed 8 times
                        // HeadingToDirection(n * 18) from the site. For example, n = 5 is at
                        // heading 90 and n = 20 at 360, so the ring closes without overlap.
                        Cop1 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 1);
                        Cop2 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 2);
                        Cop3 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 3);
                        Cop4 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 4);
                        Cop5 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 5);
                        Cop6 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 6);
                        Cop7 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 7);
                        Cop8 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 8);
                        Cop9 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 9);
                        Cop10 = Enemy(GTA.Native.PedHash.Cop01SMY, KeyCodeSite, 10);
                        Sec1 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 11);
                        Sec2 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 12);
                        Sec3 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 13);
                        Sec4 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 14);
                        Sec5 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 15);
                        Sec6 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 16);
                        Sec7 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 17);
                        Sec8 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 18);
                        Sec9 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 19);
                        Sec10 = Enemy(GTA.Native.PedHash.Security01SMM, KeyCodeSite, 20);
                        // ArmPeds and TasksPeds run only after all twenty are spawned and listed
                        // in pedList.
                        ArmPeds();
                        TasksPeds();
                        missionProgress = missionState.FIBSpawn2;
                    }
                    break;
                case missionState.FIBSpawn2:
                    CheckPeds();
                    CheckCopPeds();
                    CheckSecPeds();
                    // The key card appears only once pedList is empty after the three checks
                    // above.
                    if (pedList.Count == 0)
                    {
                        if (KeyCard == null)
                        {
                            // If the prop model is not loaded, KeyCard stays null and the spawn is
                            // retried on the next tick. Picking the card up means walking within
                            // 1.5 m. Pass(2) shows the banner and saves stage 2, which maps to
                            // NotStarted2.
                            KeyCard = SpawnProp("prop_cs_swipe_card", KeyCodeSite);
                            KeyCard?.AddBlip();
                        }
                        else if (player.Position.DistanceTo(KeyCard.Position) < 1.5f)
                        {
                            KeyCard.Delete();
                            KeyCard = null;
                            Pass(2);
                        }
                    }
                    break;
                case missionState.NotStarted2:
                    if (GoTo(locationBlip, 3f))
                    {
                        Run_Setup_2();
                        PacTrack2();
                        missionProgress = missionState.Insurgentspawn;
                    }
                    break;
                case missionState.Insurgentspawn:
                    // The Insurgent faces heading 90. Four marines at n = 1, 6, 11 and 16 sit at
                    // headings 18, 108, 198 and 288, a quarter turn apart. They are not stored in
                    // fields and are reached only through pedList.
                    if (GoTo(InsurgentYard, 100f))
                    {
                        Insurgent1 = SpawnVehicle(GTA.Native.VehicleHash.Insurgent, InsurgentYard, 90f);
                        Insurgent1?.AddBlip();
                        Enemy(GTA.Native.PedHash.Marine01SMY, InsurgentYard, 1);
                        Enemy(GTA.Native.PedHash.Marine01SMY, InsurgentYard, 6);
                        Enemy(GTA.Native.PedHash.Marine01SMY, InsurgentYard, 11);
                        Enemy(GTA.Native.PedHash.Marine01SMY, InsurgentYard, 16);
                        ArmPeds();
                        TasksPeds();
                        missionProgress = missionState.StealInsurgent;
                    }
                    break;
                case missionState.StealInsurgent:
                    CheckPeds();
                    // The yard peds are checked each tick until the player gets into the target
                    // Insurgent.
                    if (player.IsInVehicle(Insurgent1))
                    {
                        missionProgress = missionState.StealInsurgent2;
                    }
                    break;
                case missionState.StealInsurgent2:
                    // This state lasts one tick. Two chase Insurgents are placed along -12 and -24
                    // times the stolen truck's heading direction, each with its own enemy driver.
                    // GoTo is called only to move the blip and route to the drop, and its result
                    // is ignored.
                    Vector3 back = HeadingToDirection(Insurgent1.Heading) * -12f;
                    ChaseIns1 = SpawnVehicle(GTA.Native.VehicleHash.Insurgent, Insurgent1.Position + back, Insurgent1.Heading);
                    ChaseIns2 = SpawnVehicle(GTA.Native.VehicleHash.Insurgent, Insurgent1.Position + back * 2f, Insurgent1.Heading);
                    Chaser(ChaseIns1);
                    Chaser(ChaseIns2);
                    GoTo(InsurgentDrop, 5f);
                    missionProgress = missionState.StealInsurgent3;
                    break;
                case missionState.StealInsurgent3:
                    // The null-conditional passes a null driver when a chase vehicle failed to
                    // spawn.
                    DriverSpeed(ChaseIns1?.Driver, ChaseIns1);
                    DriverSpeed(ChaseIns2?.Driver, ChaseIns2);
                    CheckPeds();
                    if (Insurgent1.Position.DistanceTo(InsurgentDrop) < 5f)
                    {
                        missionProgress = missionState.InsurgentDeliver;
                    }
                    break;
                case missionState.InsurgentDeliver:
                    // The stage ends when the player steps out at the drop. The blips and vehicles
                    // are released and the peds removed before the closing shot.
                    if (!player.IsInVehicle(Insurgent1))
                    {
                        LetGo(Insurgent1);
                        LetGo(ChaseIns1);
                        LetGo(ChaseIns2);
                        RemovePeds();
                        missionProgress = missionState.midcutscene;
                    }
                    break;
                case missionState.midcutscene:
                    // A 5 s shot over the drop, after which Pass(3) saves stage 3, which maps to
                    // NotStarted3.
                    if (Shot(InsurgentDrop, 5000))
                    {
                        Pass(3);
                    }
                    break;
                case missionState.NotStarted3:
                    if (GoTo(locationBlip, 3f))
                    {
                        Run_Setup_3();
                        PacTrack3();
                        missionProgress = missionState.Acarrierlocation;
                    }
                    break;
                case missionState.Acarrierlocation:
                    // missionBlip is not on the deck yet only on this state's first tick.
                    if (missionBlip.Position != CarrierDeck)
                    {
                        LoadCarrier();
                    }
                    // Once within 100 m of the deck the guards are spawned on the next tick.
                    if (GoTo(CarrierDeck, 100f))
                    {
                        missionProgress = missionState.ACarrierPeds;
                    }
                    break;
                case missionState.ACarrierPeds:
                    // Runs for a single tick: seventeen marines with n from 1 to 17, at headings
                    // 18 to 306 around the deck, are spawned, armed and tasked.
                    ACGuard1 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 1);
                    ACGuard2 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 2);
                    ACGuard3 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 3);
                    ACGuard4 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 4);
                    ACGuard5 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 5);
                    ACGuard6 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 6);
                    ACGuard7 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 7);
                    ACGuard8 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 8);
                    ACGuard9 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 9);
                    ACGuard10 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 10);
                    ACGuard11 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 11);
                    ACGuard12 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 12);
                    ACGuard13 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 13);
                    ACGuard14 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 14);
                    ACGuard15 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 15);
                    ACGuard16 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 16);
                    ACGuard17 = Enemy(GTA.Native.PedHash.Marine01SMY, CarrierDeck, 17);
                    ArmPeds();
                    TasksPeds();
                    missionProgress = missionState.ACarrierPeds2;
                    break;
                case missionState.ACarrierPeds2:
                    CheckPeds();
                    CheckACGuardPeds();
                    // Because && short-circuits, GoTo(CarrierBreaker) runs only once pedList is
                    // empty. Until then the blip stays on the deck, and it moves to the breaker
                    // only after the guards are gone.
                    if (pedList.Count == 0 && GoTo(CarrierBreaker, 1.5f))
                    {
                        Help("Press ~INPUT_CONTEXT~ to trip the breaker");
                        if (Pressed())
                        {
                            missionProgress = missionState.breakertripped;
                        }
                    }
                    break;
                case missionState.breakertripped:
                    if (GoTo(CarrierConsole, 1.5f))
                    {
                        // The bar is reset when the player arrives, so it always starts from 0 and
                        // the half flag from false.
                        barperc = 0;
                        barperchalf = false;
                        missionProgress = missionState.ConsoleHack;
                    }
                    break;
                case missionState.ConsoleHack:
                    // The bar fills over 10 s of holding Context, and keeps its level while released.
                    if (Game.IsControlPressed(2, GTA.Control.Context))
                    {
                        // Math.Min stops the value at exactly 1. Releasing the key only pauses
                        // progress and never lowers it.
                        barperc = Math.Min(1f, barperc + Game.LastFrameTime / 10f);
                    }
                    if (!barperchalf && barperc >= 0.5f)
                    {
                        barperchalf = true;
                    }
                    // Both bars are drawn every frame of this state, held or not. The white fill's
                    // position and width are derived from barperc.
                    drawSprite("timerbars", "all_black_bg", xcoord, 0.9f, widths, 0.03f, 0, 0, 0, 180);
                    drawSprite("timerbars", "all_white_bg", progressxcoord(barperc), 0.9f, progresswidth(barperc), 0.03f, 255, 255, 255, 255);
                    drawText("HACKING", 0.82f, 0.885f, 1f, 255, 255, 255);
                    // A full bar ends the hack and moves on to the jet theft.
                    if (barperc >= 1f)
                    {
                        missionProgress = missionState.HydraSteal;
                    }
                    break;
                case missionState.HydraSteal:
                    // The Hydra is spawned 20 units along +Y from the deck at heading 0. It is
                    // retried each tick while null, and the state moves on only once the player
                    // sits in it.
                    if (Hydra == null)
                    {
                        Hydra = SpawnVehicle(GTA.Native.VehicleHash.Hydra, CarrierDeck + new Vector3(0f, 20f, 0f), 0f);
                        Hydra?.AddBlip();
                    }
                    else if (player.IsInVehicle(Hydra))
                    {
                        missionProgress = missionState.HydraDeliver;
                    }
                    break;
                case missionState.HydraDeliver:
                    // Within 20 m of the airfield the jet is released and its field cleared.
                    // Pass(4) saves stage 4, which maps to NotStarted4.
                    if (GoTo(Airfield, 20f))
                    {
                        LetGo(Hydra);
                        Hydra = null;
                        Pass(4);
                    }
                    break;
                case missionState.NotStarted4:
                    if (GoTo(locationBlip, 3f))
                    {
                        Run_Setup_4();
                        PacTrack();
                        missionProgress = missionState.ValkyrieSpawn;
                    }
                    break;
                case missionState.ValkyrieSpawn:
                    // The helicopter and four marines at headings 18, 108, 198 and 288 are spawned
                    // within 150 m and armed, but their tasks are held back.
                    if (GoTo(MilitaryBase, 150f))
                    {
                        Valkyrie = SpawnVehicle(GTA.Native.VehicleHash.Valkyrie, MilitaryBase, 0f);
                        Valkyrie?.AddBlip();
                        Enemy(GTA.Native.PedHash.Marine01SMY, MilitaryBase, 1);
                        Enemy(GTA.Native.PedHash.Marine01SMY, MilitaryBase, 6);
                        Enemy(GTA.Native.PedHash.Marine01SMY, MilitaryBase, 11);
                        Enemy(GTA.Native.PedHash.Marine01SMY, MilitaryBase, 16);
                        ArmPeds();
                        missionProgress = missionState.VPedTasks;
                    }
                    break;
                case missionState.VPedTasks:
                    // The guards get their tasks only when the player is within 50 m of the
                    // Valkyrie.
                    if (Valkyrie != null && player.Position.DistanceTo(Valkyrie.Position) < 50f)
                    {
                        TasksPeds();
                        missionProgress = missionState.ValkyrieSteal;
                    }
                    break;
                case missionState.ValkyrieSteal:
                    CheckPeds();
                    if (player.IsInVehicle(Valkyrie))
                    {
                        missionProgress = missionState.ValkyrieDeliver;
                    }
                    break;
                case missionState.ValkyrieDeliver:
                    // Within 20 m of the helipad the helicopter and peds are let go, and Pass(5)
                    // saves stage 5, which maps to NotStarted5.
                    if (GoTo(Helipad, 20f))
                    {
                        LetGo(Valkyrie);
                        RemovePeds();
                        Pass(5);
                    }
                    break;
                case missionState.NotStarted5:
                    if (GoTo(locationBlip, 3f))
                    {
                        Run_Setup_5();
                        PacTrack2();
                        missionProgress = missionState.EMPDeliver;
                    }
                    break;
                case missionState.EMPDeliver:
                    if (InsurgentEMP == null)
                    {
                        // The truck spawns 5 units toward +X from the player. The EMP prop is
                        // spawned only when the truck exists, and it is attached at bone 0 with no
                        // offset. Both are retried while the truck field is null.
                        InsurgentEMP = SpawnVehicle(GTA.Native.VehicleHash.Insurgent, player.Position + new Vector3(5f, 0f, 0f), 0f);
                        EMP = InsurgentEMP == null ? null : SpawnProp("hei_prop_heist_emp", InsurgentEMP.Position);
                        Attach(EMP, InsurgentEMP, 0);
                        InsurgentEMP?.AddBlip();
                    }
                    else if (player.IsInVehicle(InsurgentEMP))
                    {
                        missionProgress = missionState.EMPDeliver2;
                    }
                    break;
                case missionState.EMPDeliver2:
                    if (BuyerVehicle == null)
                    {
                        // The buyer's Granger is spawned once, 8 units toward +X from the drop,
                        // while the player drives there.
                        BuyerVehicle = SpawnVehicle(GTA.Native.VehicleHash.Granger, EMPDrop + new Vector3(8f, 0f, 0f), 0f);
                    }
                    // GoTo measures the player, not the truck, against the 5 m radius.
                    if (GoTo(EMPDrop, 5f))
                    {
                        missionProgress = missionState.EMPDelivered;
                    }
                    break;
                case missionState.EMPDelivered:
                    // After the player leaves the truck, the EMP is deleted and the vehicles
                    // released. Clearing the fields means any later run of this stage spawns fresh
                    // ones.
                    if (!player.IsInVehicle(InsurgentEMP))
                    {
                        EMP?.Delete();
                        LetGo(InsurgentEMP);
                        LetGo(BuyerVehicle);
                        EMP = null;
                        InsurgentEMP = null;
                        BuyerVehicle = null;
                        missionProgress = missionState.FinaleCutsceneint;
                    }
                    break;
                case missionState.FinaleCutsceneint:
                    if (CutscenePed1 == null)
                    {
                        // A ped with the player's own model stands at location2. The player's
                        // twelve component variations are read into CutscenePed1Comp and then
                        // applied to it. If the spawn fails it is retried next tick, and the
                        // outfit is read again.
                        CutscenePed1 = SpawnPed(RequestModel(player.Model.Hash), location2);
                        SetPedOutfitCutscene("MP_1", player);
                        if (CutscenePed1 != null)
                        {
                            GetPedOutfitCutscene("MP_1", CutscenePed1);
                        }
                    }
                    if (Shot(location2, 5000))
                    {
                        CutscenePed1?.Delete();
                        CutscenePed1 = null;
                        Pass(6);
                    }
                    break;
                case missionState.NotStarted6:
                    if (GoTo(locationBlip, 3f))
                    {
                        // The finale uses its own title banner and PacTrack_Finale instead of a
                        // setup banner.
                        Run_Finale_Start();
                        PacTrack_Finale();
                        missionProgress = missionState.ValkyrieEnter;
                    }
                    break;
                case missionState.ValkyrieEnter:
                    if (Valkyrie2 == null)
                    {
                        // Valkyrie2 spawns 6 units toward +X from the player. Crew returns null
                        // while Valkyrie2 is null, so the crew is made in the same tick as the
                        // helicopter. Each crew member gets a blue blip and a seat: passenger,
                        // left rear or right rear.
                        Valkyrie2 = SpawnVehicle(GTA.Native.VehicleHash.Valkyrie, player.Position + new Vector3(6f, 0f, 0f), 0f);
                        Michael = Crew(GTA.Native.PedHash.Michael, VehicleSeat.Passenger);
                        Franklin = Crew(GTA.Native.PedHash.Franklin, VehicleSeat.LeftRear);
                        Trevor = Crew(GTA.Native.PedHash.Trevor, VehicleSeat.RightRear);
                        Valkyrie2?.AddBlip();
                    }
                    else if (player.IsInVehicle(Valkyrie2))
                    {
                        missionProgress = missionState.ValkyrieTask;
                    }
                    break;
                case missionState.ValkyrieTask:
                    // The state advances once the player is within 30 m of the landing pad.
                    if (GoTo(LabsLandingPad, 30f))
                    {
                        missionProgress = missionState.ValkyrieTask2;
                    }
                    break;
                case missionState.ValkyrieTask2:
                    // Runs for one tick: all three crew members are told to leave the helicopter.
                    Michael.Task.LeaveVehicle();
                    Franklin.Task.LeaveVehicle();
                    Trevor.Task.LeaveVehicle();
                    missionProgress = missionState.ValkyrieTask3;
                    break;
                case missionState.ValkyrieTask3:
                    if (!player.IsInVehicle(Valkyrie2))
                    {
                        // Once the player is out, Michael is sent to a point about 4.6 m from
                        // SecondReader.
                        Michael.Task.GoTo(new Vector3(3531.862f, 3667.084f, 28.11628f));
                        missionProgress = missionState.Raid1;
                    }
                    break;
                case missionState.Raid1:
                    // MichaelKeyCard runs every tick. This case never changes missionProgress
                    // itself.
                    MichaelKeyCard();
                    break;
                case missionState.Raid2:
                    // The prompt needs the player within 1 m of the second reader. On the press, a
                    // card is attached to the left hand and a synchronized scene is built at the
                    // reader with a z rotation of 265.1548. LoadDict may hold the tick until the
                    // animation dictionary is loaded.
                    if (GoTo(SecondReader, 1f))
                    {
                        Help("Press ~INPUT_CONTEXT~ to swipe the card");
                        if (Pressed())
                        {
                            KeyCard = SpawnProp("ch_prop_swipe_card_01a", player.Position);
                            Attach(KeyCard, player, player.GetBoneIndex(Bone.PH_L_Hand));
                            KeyCardAnim2 = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, SecondReader.X, SecondReader.Y, SecondReader.Z, 0.0, 0.0, 265.1548f, 2);
                            Function.Call(Hash.TASK_SYNCHRONIZED_SCENE, player, KeyCardAnim2, LoadDict("anim@heists@humane_labs@finale@keycards"), "ped_b_enter", 1f, -1f, 3341, 16, 1148846080, 0);
                            missionProgress = missionState.Raid3;
                        }
                    }
                    break;
                case missionState.Raid3:
                    // missionBlip is not on the lab yet only on this state's first tick.
                    if (missionBlip.Position != Lab)
                    {
                        // Six black-ops enemies at n = 1, 4, 7, 10, 13 and 16, that is headings 18
                        // to 288 in steps of 54, are spawned on this state's first tick only.
                        Enemy(GTA.Native.PedHash.Blackops01SMY, Lab, 1);
                        Enemy(GTA.Native.PedHash.Blackops01SMY, Lab, 4);
                        Enemy(GTA.Native.PedHash.Blackops01SMY, Lab, 7);
                        Enemy(GTA.Native.PedHash.Blackops01SMY, Lab, 10);
                        Enemy(GTA.Native.PedHash.Blackops01SMY, Lab, 13);
                        Enemy(GTA.Native.PedHash.Blackops01SMY, Lab, 16);
                        ArmPeds();
                        TasksPeds();
                    }
                    CheckPeds();
                    // The player can reach the lab with enemies still alive. The next state then
                    // waits for pedList to empty.
                    if (GoTo(Lab, 2f))
                    {
                        missionProgress = missionState.Raid4;
                    }
                    break;
                case missionState.Raid4:
                    CheckPeds();
                    if (pedList.Count == 0)
                    {
                        missionProgress = missionState.LeaveHL;
                    }
                    break;
                case missionState.LeaveHL:
                    // The escape runs in order: the labs exit, then the shore, where the dinghy is
                    // spawned, then the water point, then boarding the dinghy.
                    if (GoTo(LabsExit, 3f))
                    {
                        missionProgress = missionState.LeaveHL2;
                    }
                    break;
                case missionState.LeaveHL2:
                    if (GoTo(Shore, 5f))
                    {
                        // The dinghy is spawned at DinghySpot only when the player reaches the
                        // shore, and it gets a blip.
                        Dinghy = SpawnVehicle(GTA.Native.VehicleHash.Dinghy, DinghySpot, 0f);
                        Dinghy?.AddBlip();
                        missionProgress = missionState.WaterDive;
                    }
                    break;
                case missionState.WaterDive:
                    if (GoTo(Water, 5f))
                    {
                        missionProgress = missionState.Swimming;
                    }
                    break;
                case missionState.Swimming:
                    if (player.IsInVehicle(Dinghy))
                    {
                        missionProgress = missionState.FinaleCutsceneExt;
                    }
                    break;
                case missionState.FinaleCutsceneExt:
                    // The first closing shot frames the dinghy for 5 s.
                    if (Shot(Dinghy.Position, 5000))
                    {
                        PlayedFinalAnim = true;
                        missionProgress = missionState.FinaleCutsceneExt2;
                    }
                    break;
                case missionState.FinaleCutsceneExt2:
                    // The previous Shot handed back the rendering camera, so this call builds a
                    // new camera and restarts the timer, 10 units toward +Y from the boat.
                    if (Shot(Dinghy.Position + new Vector3(0f, 10f, 0f), 5000))
                    {
                        PlayedExitAnim = true;
                        missionProgress = missionState.FinaleCutsceneCel;
                    }
                    break;
                case missionState.FinaleCutsceneCel:
                    // Runs for one tick. The crew, helicopter and dinghy are released, the card
                    // deleted and the peds removed, then the final banner blocks for 300 frames.
                    // Save(0) maps back to NotStarted so the heist can be planned again. active
                    // stays true, so the blips are not made a second time.
                    LetGo(Michael);
                    LetGo(Franklin);
                    LetGo(Trevor);
                    LetGo(Valkyrie2);
                    LetGo(Dinghy);
                    KeyCard?.Delete();
                    Michael = null;
                    Franklin = null;
                    Trevor = null;
                    Valkyrie2 = null;
                    KeyCard = null;
                    RemovePeds();
                    Run_missionPass_2();
                    Save(0);
                    break;
            }
        }
        /// <summary>
        /// Moves missionBlip to P with its route shown; true once the player is within r metres of P.
        /// </summary>
        private bool GoTo(Vector3 P, float r)
        {
            // The blip is moved on every call, so the last GoTo made in a tick decides where it
            // points.
            missionBlip.Position = P;
            missionBlip.ShowRoute = true;
            // The distance is full 3D and the test is strict: at exactly r the player is not yet
            // there.
            return Game.Player.Character.Position.DistanceTo(P) < r;
        }
        /// <summary>
        /// Shows the help text no more often than every helpInterval ms.
        /// </summary>
        private void Help(string text)
        {
            // lastHelpTime starts at 0, so no help appears before GameTime 5000. One timer is
            // shared by all prompts; for example, text shown at 12000 blocks any other prompt
            // until 17000.
            if (Game.GameTime - lastHelpTime >= helpInterval)
            {
                DisplayHelpText(text);
                lastHelpTime = Game.GameTime;
            }
        }
        /// <summary>
        /// True only on the frame Context is first pressed in control group 2. Holding the key does
        /// not repeat it.
        /// </summary>
        private bool Pressed()
        {
            return Game.IsControlJustPressed(2, GTA.Control.Context);
        }
        /// <summary>
        /// Renders ApartCam on target for ms, timed from cutsceneswitch; true once the shot is over and
        /// rendering is given back.
        /// </summary>
        private bool Shot(Vector3 target, int ms)
        {
            // A null rendering camera is the signal to start a shot. The camera is placed 4 units
            // toward -Y and 2 up from the target in world axes, and the timer is restarted.
            if (World.RenderingCamera == null)
            {
                ApartCam = World.CreateCamera(target + new Vector3(0f, -4f, 2f), Vector3.Zero, 50f);
                ApartCam.PointAt(target);
                World.RenderingCamera = ApartCam;
                cutsceneswitch = Game.GameTime;
            }
            // For example, with a start at 20000 and ms = 5000, the result is false up to 24999
            // and true from 25000.
            if (Game.GameTime - cutsceneswitch < ms)
            {
                return false;
            }
            // After returning true the rendering camera is null again, so the caller must change
            // state at once. Otherwise the next call starts a new shot.
            World.RenderingCamera = null;
            ApartCam.Destroy();
            return true;
        }
        /// <summary>
        /// Writes the stage to the settings file and reloads it, so the stage's state is taken up now
        /// and after a reload.
        /// </summary>
        private void Save(int N)
        {
            // HeistStage is set before the reload. Even if the key cannot be read back,
            // LoadIniFile's fallback then yields N.
            HeistStage = N;
            Config.SetValue("Setup", "HeistStage", N);
            Config.Save();
            LoadIniFile(@"scripts\HumaneLabsRaid.ini");
        }
        private void Pass(int N)
        {
            // The banner runs first and holds the tick for 300 frames. The stage is saved, and
            // missionProgress changes, only afterwards.
            Run_missionPass();
            Save(N);
        }
        /// <summary>
        /// The Spawn helpers return null when the model comes back unloaded.
        /// </summary>
        private Ped SpawnPed(Model model, Vector3 P)
        {
            // IsLoaded is checked once, without waiting, and callers retry on null on later ticks.
            return model.IsLoaded ? World.CreatePed(model, P) : null;
        }
        /// <summary>
        /// Spawns the nth enemy of a group on a ring around P and adds it to pedList.
        /// </summary>
        private Ped Enemy(GTA.Native.PedHash model, Vector3 P, int n)
        {
            // Slot n sets the heading n * 18 degrees. Chaser uses n = 0, heading 0, so its driver
            // spawns beside the vehicle before being seated.
            Ped ped = SpawnPed(RequestModel(model), P + HeadingToDirection(n * 18f) * 8f);
            if (ped != null)
            {
                pedList.Add(ped);
            }
            return ped;
        }
        /// <summary>
        /// Seats an enemy at the wheel of v, chasing the player.
        /// </summary>
        private void Chaser(Vehicle v)
        {
            // A null vehicle gives no driver. The driver comes from Enemy, so it is in pedList
            // like any other enemy.
            Ped driver = v == null ? null : Enemy(GTA.Native.PedHash.Marine01SMY, v.Position, 0);
            if (driver != null)
            {
                driver.SetIntoVehicle(v, VehicleSeat.Driver);
                driver.Task.VehicleChase(Game.Player.Character);
            }
        }
        /// <summary>
        /// Seats a crew member in Valkyrie2, with a blue blip.
        /// </summary>
        private Ped Crew(GTA.Native.PedHash model, VehicleSeat seat)
        {
            // The ped is spawned at the helicopter and then seated. The blip colour is set right
            // after AddBlip, which creates the blip it changes.
            Ped ped = Valkyrie2 == null ? null : SpawnPed(RequestModel(model), Valkyrie2.Position);
            if (ped != null)
            {
                ped.SetIntoVehicle(Valkyrie2, seat);
                ped.AddBlip();
                ped.CurrentBlip.Color = BlipColor.Blue;
            }
            return ped;
        }
        /// <summary>
        /// Lets the game have the entity back, without its blip.
        /// </summary>
        private void LetGo(Entity entity)
        {
            // A null entity is skipped. The blip is removed before the game is allowed to clean up
            // the entity.
            if (entity != null)
            {
                entity.CurrentBlip.Remove();
                entity.MarkAsNoLongerNeeded();
            }
        }
        /// <summary>
        /// Attaches with zero position and rotation offsets relative to the given bone. For the EMP
        /// on its truck the bone is 0.
        /// </summary>
        private void Attach(Prop prop, Entity to, int bone)
        {
            Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, prop, to, bone, 0f, 0f, 0f, 0f, 0f, 0f, 0, 0, 0, 0, 2, 1);
        }
        /// <summary>
        /// Returns null when the model is not loaded, and the stage code retries on later ticks.
        /// </summary>
        private Vehicle SpawnVehicle(GTA.Native.VehicleHash model, Vector3 P, float heading)
        {
            Model m = RequestModel(model);
            return m.IsLoaded ? World.CreateVehicle(m, P, heading) : null;
        }
        /// <summary>
        /// The prop is created with zero rotation at P.
        /// </summary>
        private Prop SpawnProp(string model, Vector3 P)
        {
            Model m = RequestModel(model);
            return m.IsLoaded ? World.CreateProp(m, P, Vector3.Zero, false, false) : null;
        }
        /// <summary>
        /// Only "MP_1" does anything. Each slot from 0 to 11 is stored as slot, drawable and
        /// texture joined by '_'. For example, drawable 15 with texture 2 in slot 11 gives
        /// "11_15_2".
        /// </summary>
        public void SetPedOutfitCutscene(string MP, Ped NonCutscene)
        {
            if (MP.Equals("MP_1"))
            {
                CutscenePed1Comp[0] = "0_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 0).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 0).ToString();
                CutscenePed1Comp[1] = "1_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 1).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 1).ToString();
                CutscenePed1Comp[2] = "2_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 2).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 2).ToString();
                CutscenePed1Comp[3] = "3_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 3).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 3).ToString();
                CutscenePed1Comp[4] = "4_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 4).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 4).ToString();
                CutscenePed1Comp[5] = "5_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 5).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 5).ToString();
                CutscenePed1Comp[6] = "6_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 6).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 6).ToString();
                CutscenePed1Comp[7] = "7_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 7).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 7).ToString();
                CutscenePed1Comp[8] = "8_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 8).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 8).ToString();
                CutscenePed1Comp[9] = "9_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 9).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 9).ToString();
                CutscenePed1Comp[10] = "10_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 10).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 10).ToString();
                CutscenePed1Comp[11] = "11_" + Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, NonCutscene, 11).ToString() + "_" + Function.Call<int>(GTA.Native.Hash.GET_PED_TEXTURE_VARIATION, NonCutscene, 11).ToString();
            }
        }
        /// <summary>
        /// Each entry is split on '_', and arr[1] and arr[2] are parsed back into the drawable and
        /// texture for that slot. "11_15_2" becomes {"11","15","2"}. int.Parse throws if an entry
        /// ever holds something that is not a number.
        /// </summary>
        public void GetPedOutfitCutscene(string MP, Ped NonCutscene)
        {
            if (MP.Equals("MP_1"))
            {
                string[] arr = CutscenePed1Comp[0].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 0, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[1].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 1, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[2].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 2, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[3].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 3, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[4].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 4, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[5].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 5, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[6].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 6, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[7].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 7, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[8].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 8, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[9].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 9, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[10].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 10, int.Parse(arr[1]), int.Parse(arr[2]), 1);

                arr = CutscenePed1Comp[11].Split('_');
                Function.Call(GTA.Native.Hash.SET_PED_COMPONENT_VARIATION, NonCutscene, 11, int.Parse(arr[1]), int.Parse(arr[2]), 1);
            }
        }
        /// <summary>
        /// Reads HeistStage from the ini and picks the state that waits at the start of that stage.
        /// It runs at construction and after every Save.
        /// </summary>
        public void LoadIniFile(string iniName)
        {
            try
            {
                Config = ScriptSettings.Load(iniName);

                // The fallback is the current HeistStage, so a missing key keeps the stage already
                // in memory, which is 0 on the first load.
                HeistStage = Config.GetValue<int>("Setup", "HeistStage", HeistStage);

                // Stages 0 to 6 each map to one state. Any other number leaves missionProgress as
                // it was.
                if (HeistStage == 0)
                {
                    missionProgress = missionState.NotStarted;
                }
                if (HeistStage == 1)
                {
                    missionProgress = missionState.Start1;
                }

                if (HeistStage == 2)
                {
                    missionProgress = missionState.NotStarted2;
                }
                if (HeistStage == 3)
                {
                    missionProgress = missionState.NotStarted3;
                }
                if (HeistStage == 4)
                {
                    missionProgress = missionState.NotStarted4;
                }
                if (HeistStage == 5)
                {
                    missionProgress = missionState.NotStarted5;
                }
                if (HeistStage == 6)
                {
                    missionProgress = missionState.NotStarted6;
                }
                if (DEBUG) UI.Notify("Stage : " + HeistStage.ToString());
            }
            catch (Exception)
            {
                // Every exception is swallowed, and only DEBUG reports it. Anything assigned
                // before the throw stays in place.
                if (DEBUG) GTA.UI.Notify("~r~Error~w~: Config.ini Failed To Load.");
            }
        }
        /// <summary>
        /// Requests the dictionary again and yields a frame until it reports loaded, so the caller
        /// is held up for that time. It returns the same name so it can be used inline.
        /// </summary>
        public static string LoadDict(string dict)
        {
            while (!Function.Call<bool>(GTA.Native.Hash.HAS_ANIM_DICT_LOADED, dict))
            {
                Function.Call(GTA.Native.Hash.REQUEST_ANIM_DICT, dict);
                GTA.Script.Yield();
            }

            return dict;
        }
        /// <summary>
        /// The sound plays with the LoadMPData flag on, which is then turned off. The 300
        /// iterations of drawing and Wait(1) run inside onTick, so no state advances until they
        /// finish.
        /// </summary>
        public void Run_missionPass()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                MissionPassed();
                Wait(1);
            }
        }
        /// <summary>
        /// Draws one frame of the banner: a full-width gradient 350 high at y 10 with alpha 200,
        /// and the title centred at half the width, y 100, scale 2.5. New drawing objects are made
        /// each frame.
        /// </summary>
        public void MissionPassed()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();
            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Setup passed", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            Scaleform myScale = new Scaleform(0);
            myScale.Render2D();
        }
        /// <summary>
        /// Called when the finale starts, with the same sound and 300-frame loop as the other
        /// banners.
        /// </summary>
        public void Run_Finale_Start()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                Finale_Start();
                Wait(1);
            }
        }
        /// <summary>
        /// One frame of the finale title banner, built anew like the others.
        /// </summary>
        public void Finale_Start()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();
            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Humane Labs Raid", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            Scaleform myScale = new Scaleform(0);
            myScale.Render2D();
        }
        /// <summary>
        /// Called from the NotStarted5 case before the EMP truck stage begins.
        /// </summary>
        public void Run_Setup_5()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                Setup_5();
                Wait(1);
            }
        }
        /// <summary>
        /// One frame of the stage-five banner. Everything but the title matches the other setup
        /// banners.
        /// </summary>
        public void Setup_5()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();

            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Setup DELIVER EMP", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            Scaleform myScale = new Scaleform(0);
            myScale.Render2D();
        }
        /// <summary>
        /// Called from the NotStarted4 case before the Valkyrie theft.
        /// </summary>
        public void Run_Setup_4()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                Setup_4();
                Wait(1);
            }
        }
        /// <summary>
        /// One frame of the stage-four banner, drawn 300 times by Run_Setup_4.
        /// </summary>
        public void Setup_4()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();

            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Setup Valkyrie", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            Scaleform myScale = new Scaleform(0);
            myScale.Render2D();
        }
        /// <summary>
        /// Called from the NotStarted3 case before the carrier stage.
        /// </summary>
        public void Run_Setup_3()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                Setup_3();
                Wait(1);
            }
        }
        /// <summary>
        /// One frame of the stage-three banner, drawn 300 times by Run_Setup_3.
        /// </summary>
        public void Setup_3()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();

            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Setup EMP", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            Scaleform myScale = new Scaleform(0);
            myScale.Render2D();
        }
        /// <summary>
        /// Called from the NotStarted2 case before the Insurgent theft.
        /// </summary>
        public void Run_Setup_2()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                Setup_2();
                Wait(1);
            }
        }
        /// <summary>
        /// One frame of the stage-two banner, drawn 300 times by Run_Setup_2.
        /// </summary>
        public void Setup_2()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();

            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Setup Insurgents", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            Scaleform myScale = new Scaleform(0);
            myScale.Render2D();
        }
        /// <summary>
        /// Called from the Start1 case when the player first reaches the start point after
        /// planning.
        /// </summary>
        public void Run_Setup_1()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                Setup_1();
                Wait(1);
            }
        }
        /// <summary>
        /// One frame of the stage-one banner, drawn 300 times by Run_Setup_1.
        /// </summary>
        public void Setup_1()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();
            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Setup keyCodes", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            Scaleform myScale = new Scaleform(0);
            myScale.Render2D();
        }
        /// <summary>
        /// Called once, from the final state, just before Save(0) sends the heist back to
        /// NotStarted.
        /// </summary>
        public void Run_missionPass_2()
        {
            Audio.SetAudioFlag("LoadMPData", true);
            Audio.PlaySoundFrontend("Mission_Pass_Notify", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
            Audio.SetAudioFlag("LoadMPData", false);

            for (int i = 0; i < 300; i++)
            {
                MissionPassed_2();
                Wait(1);
            }
        }
        /// <summary>
        /// Same layout as the other banners. This is the only one that loads a movie into its
        /// scaleform before rendering, once, the first time it is drawn.
        /// </summary>
        public void MissionPassed_2()
        {
            SizeF res = NativeUI.UIMenu.GetScreenResolutionMantainRatio();
            int x = Convert.ToInt32(res.Width / 2);

            new NativeUI.Sprite("mpentry", "mp_modenotselected_gradient", new System.Drawing.Point(0, 10), new System.Drawing.Size(Convert.ToInt32(res.Width), 350), 0f, System.Drawing.Color.FromArgb(200, 255, 255, 255)).Draw();
            new NativeUI.UIResText("Finale Passed", new System.Drawing.Point(x, 100), 2.5f, Color.FromArgb(255, 199, 168, 87), GTA.Font.Pricedown, NativeUI.UIResText.Alignment.Centered).Draw();

            // passedScale is never cleared, so on a replayed finale the already loaded instance is
            // drawn again.
            if (passedScale == null)
            {
                passedScale = new Scaleform(0);
                passedScale.Load("instructional_buttons");
            }
            passedScale.Render2D();
        }
    }
}
