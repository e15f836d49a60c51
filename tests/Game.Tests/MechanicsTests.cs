/*
 * Checks the mechanism levels in two ways: by driving the host process with scripted taps, swipes
 * and keys and reading its printed shows, and by building small scenes in the in-process game and
 * stepping its loop. The static fields run in textual order. s_At and s_Unit first give the screen
 * points that At turns into tap coordinates. s_Cubes and s_Portal then hold each run's shows,
 * split by Shows, for several facts to read by index. The in-process facts share one started game
 * through Session.StartInProcess, so they end by destroying the objects and removing the observers
 * they added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Jalvifen.Framework;
using Jalvifen.LevelManagment;
using Jalvifen.Mechanics;
using LitJson;
using Prime31.MessageKit;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The mechanism levels: Level_2_1 (a cube that slides, a blocked cube, a cube holding a mechanism and an
    // empty one) and Level_2_2 (a floor button turning a group, a portal over the turned arm or the void).
    public class MechanicsTests
    {
        // Each node's screen position in the first show of each level, and the screen step of one unit along z.
        private static readonly Dictionary<int, Vector2>[] s_At = Session.RunHost(Session.NewDataFolder(),
            "wait 15\nlevel Level_2_1\nwait 3\nshow\nlevel Level_2_2\nwait 3\nshow\n").Split("scene: ").Skip(1)
            .Select(show => Regex.Matches(show, @"node (\d+): (\d+) (\d+)").ToDictionary(m => int.Parse(m.Groups[1].Value),
                m => new Vector2(float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value)))).ToArray();

        /// <summary>
        /// Field initializers run in textual order, so this must stay below s_At. It is the screen
        /// x distance from node 1 to node 3 in Level_2_1's first show. If those tops sat at x 500
        /// and 560, s_Unit would be 60, and At(0, 7, 0.85f) would land 51 pixels right of node 7's
        /// top.
        /// </summary>
        private static readonly float s_Unit = s_At[0][3].x - s_At[0][1].x;

        // A point on screen: the top of a node, moved by (dx, dy) z-steps (the middle of a top face can lie
        // under a cube's info label, its right tip does not).
        private static string At(int level, int node, float dx = 0f, float dy = 0f)
        {
            // The offset is scaled by s_Unit before it is added, so offsets stay in z-steps
            // whatever the screen size; At(1, 2) with no offset is node 2's top in Level_2_2
            // itself.
            Vector2 p = s_At[level][node] + new Vector2(dx, dy) * s_Unit;
            // Rounding to whole pixels and formatting with the invariant culture gives the host
            // script two integers separated by a space, with no decimal comma.
            return Mathf.RoundToInt(p.x).ToString(CultureInfo.InvariantCulture) + " " + Mathf.RoundToInt(p.y).ToString(CultureInfo.InvariantCulture);
        }

        private static string[] Shows(string output)
        {
            // A failing check here, as in the field initializers below, throws while the type
            // initializes, so every fact in the class fails with it.
            Assert.DoesNotContain("Exception", output);
            // Each show begins with "scene: ", so dropping the text before the first split leaves
            // show i at index i.
            return output.Split("scene: ").Skip(1).ToArray();
        }

        /// <summary>
        /// Kept in its own field so the inventory fact can read the save this run leaves behind
        /// after the host exits.
        /// </summary>
        private static readonly string s_CubesData = Session.NewDataFolder();

        /// <summary>
        /// Eight shows, indexed 0 to 7 in script order. The second show is taken before its wait,
        /// catching cube 2 while the camera still shakes. The last is taken in Level_2_2 after
        /// Continue, so it uses level 1's points.
        /// </summary>
        private static readonly string[] s_Cubes = Shows(Session.RunHost(s_CubesData, "wait 15\nlevel Level_2_1\nwait 3\n"
            + $"swipe {At(0, 7, 0.85f)} 0 80\nwait 1\nshow\n"          // cube 7 slides z+2
            + $"swipe {At(0, 2, 0.85f)} 0 80\nshow\nwait 1\n"          // cube 2 (x+1) meets node 1
            + "key Z\nwait 1\nshow\n"                                    // undo: cube 7 slides back
            + $"tap {At(0, 2, 0.85f)}\nwait 1\ntap {At(0, 2, 0.85f)}\nwait 1\nshow\n"   // walk onto cube 2, take x+1
            + $"tap {At(0, 4)}\nwait 2\ntap {At(0, 4)}\nwait 1\nshow\n"                  // walk onto cube 4, put it there
            + $"tap {At(0, 3)}\nwait 1\ntap {At(0, 4, -0.5f, -0.86f)}\nwait 1\nshow\n"  // from node 3, tap cube 4's side
            + $"tap {At(0, 6)}\nwait 3\nshow\n"
            + $"click ContinueButton\nwait 0.65\nswipe {At(0, 7, 0.85f)} 0 80\nwait 3\n"   // a swipe while 2-2 loads
            + $"tap {At(1, 2)}\nwait 2\nshow\n"));

        /// <summary>
        /// Five shows: the first after the fall from the portal, then, after Level_2_2 is loaded
        /// again for a fresh start, one after each of the four later player moves.
        /// </summary>
        private static readonly string[] s_Portal = Shows(Session.RunHost(Session.NewDataFolder(), "wait 15\nlevel Level_2_2\nwait 3\n"
            + $"tap {At(1, 0)}\nwait 7\nshow\n"                                   // through the portal into the void
            + "level Level_2_2\nwait 3\n"
            + $"tap {At(1, 2)}\nwait 2\nshow\n"                                   // onto the button: group 5 turns
            + $"tap {At(1, 1)}\nwait 1\ntap {At(1, 2)}\nwait 2\nshow\n"           // again: the arm would hit node 9
            + $"tap {At(1, 1)}\nwait 1\ntap {At(1, 0)}\nwait 3\nshow\n"           // through the portal onto the arm
            + $"tap {At(1, 7)}\nwait 3\nshow\n"));

        [Fact]
        public void ASwipedCubeSlidesABlockedOneShakesInPlaceAndUndoSlidesItBack()
        {
            // Cube 7 moves z by 2 from where the undo in show 2 puts it back (-1 to 1), and the
            // undo button appears once a move is recorded.
            Assert.Contains("cubes: 2 at -1 0 0 X+1, 4 at 0 0 2 empty, 7 at 3 0 1 Z+2", s_Cubes[0]);
            Assert.Contains("undo: shown", s_Cubes[0]);
            // Show 1 comes before cube 2's shake ends; cube 7 must be untouched by that swipe, and
            // exactly one collision is counted.
            Assert.Contains("7 at 3 0 1", s_Cubes[1]);
            Assert.Contains("collision: 1, last at -0.5 -0.5 0", s_Cubes[1]);
            Assert.Matches("camera: [^\n]*shaking", s_Cubes[1]);
            // After a single undo, cube 7 is back at z -1 and cube 2 is unchanged; with undo
            // hidden, the blocked slide must have left nothing to undo.
            Assert.Contains("cubes: 2 at -1 0 0 X+1, 4 at 0 0 2 empty, 7 at 3 0 -1", s_Cubes[2]);   // 2 shook in place
            Assert.Contains("undo: hidden", s_Cubes[2]);
        }

        [Fact]
        public void TheInventoryCarriesAMechanismToAnEmptyCubeThatThenBridgesToTheExit()
        {
            // Of the two taps on cube 2, the first walks the player there and the second takes its
            // mechanism, emptying the cube into an inventory of one.
            Assert.Contains("cubes: 2 at -1 0 0 empty", s_Cubes[3]);
            Assert.Contains("inventory: X+1", s_Cubes[3]);
            Assert.Contains("text InventoryAmount: 1", s_Cubes[3]);
            Assert.Contains("player: node 4 ", s_Cubes[4]);
            Assert.Contains("4 at 0 0 2 X+1", s_Cubes[4]);
            Assert.Contains("inventory: empty", s_Cubes[4]);
            // Tapping cube 4's side from node 3 slides it from x 0 to x 1, carrying the mechanism
            // it was given in show 4.
            Assert.Contains("4 at 1 0 2 X+1", s_Cubes[5]);
            Assert.Contains("player: node 6 ", s_Cubes[6]);
            Assert.Contains("text MinimumJumps: / 8", s_Cubes[6]);
            Assert.Contains("text Score: 133", s_Cubes[6]);
            // The save from the same run must record the level as completed, with the score shown
            // on screen as its best.
            JsonData levels = JsonMapper.ToObject(Session.SaveFile(s_CubesData))["m_levelStatsDictionary"];
            Assert.Equal(LevelProgress.Completed, (int)levels["L_2_1"]["Status"]);
            Assert.Equal(133, (int)levels["L_2_1"]["BestScore"]);
        }

        [Fact]
        public void AFallBelowTheDeathZoneUndoesTheJumpIntoThePortal()
        {
            // Show 0 follows the longest wait in the script, so the fall and its undo have
            // finished by then.
            Assert.Contains("player: node 3 ", s_Portal[0]);
            Assert.Contains("text CurrentJumps: 1", s_Portal[0]);
        }

        [Fact]
        public void TheFloorButtonTurnsItsGroupAndATurnIntoANodeOutsideRollsBack()
        {
            Assert.Contains("player: node 2 ", s_Portal[1]);
            Assert.Contains("buttons: 2 pressed", s_Portal[1]);
            // The trailing newline requires the line to end right after 90, which rules out the
            // blocked-turn note that show 2 carries.
            Assert.Contains("groups: 5 turned 90\n", s_Portal[1]);
            // The second press would turn the arm into node 9; the group stays at 90 and the line
            // reports the blocked turn.
            Assert.Contains("groups: 5 turned 90, last turn blocked", s_Portal[2]);
            // Show 7 of the cube run: after a swipe sent while Level_2_2 loaded, the later button
            // tap must still turn group 5 and record an undo step.
            Assert.Contains("groups: 5 turned 90\n", s_Cubes[7]);   // a swipe during the load left no move running
            Assert.Contains("undo: shown", s_Cubes[7]);
        }

        [Fact]
        public void ThePortalCarriesThePlayerToTheArmBelowItsExit()
        {
            Assert.Contains("player: node 6 ", s_Portal[3]);
            Assert.Contains("player: node 7 ", s_Portal[4]);
            Assert.Contains("text MinimumJumps: / 6", s_Portal[4]);
            // Only the first digit is checked: any score from 1 up passes, while 0 or a negative
            // value fails.
            Assert.Matches("text Score: [1-9]", s_Portal[4]);
        }

        [Fact]
        public void ABlockedMoveLeavesTheCubeAndTheGraphAsTheyWereAndTheCountReturnsToZero()
        {
            Session.StartInProcess();
            // The cube sits one unit from next along z; BakePath links them, and the neighbour
            // checks at the end require that link to survive the blocked move.
            WELVEREX_NodeObject cube = Session.Node(1001, 300f, 0f, 0f), next = Session.Node(1002, 300f, 0f, 1f);
            cube.gameObject.AddComponent<NodeMechanismTrigger>();
            WELVEREX_PathAPI.BakePath(new[] { cube, next });
            var post = new GameObject("test post");   // narrow: only the rays through the cube's middle meet it
            // The post's near face is at x 301 - 0.5 = 300.5, and its 0.3 depth spans z -0.15 to
            // 0.15, which gives the expected collision point (300.5, -0.5, 0).
            post.transform.position = new Vector3(301f, -0.5f, 0f);
            post.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.3f);
            var mechanism = new GameObject("test mechanism").AddComponent<TransportationMechanism>();
            mechanism.direction = TRANSPOSE_DIRECTION.HORIZONTAL_X;
            mechanism.node = cube;
            EngineLoop.Step();
            Vector3 at = Vector3.zero;
            Action<Vector3, TRANSPOSE_DIRECTION> blocked = (point, direction) => at = point;
            // Records the point posted under 1103 with this payload signature. It is removed again
            // before the asserts, so a failing assert leaves no observer behind in the shared
            // game.
            MessageKit<Vector3, TRANSPOSE_DIRECTION>.addObserver(1103, blocked);

            mechanism.Behave();
            mechanism.Behave();   // again while it shakes
            // Both calls count toward the in-progress state; a second of running must bring it
            // back to false, so the repeated call may leave nothing behind.
            Assert.True(TransportationMechanism.isInProgress);
            EngineLoop.Run(1f);

            MessageKit<Vector3, TRANSPOSE_DIRECTION>.removeObserver(1103, blocked);
            Assert.Equal(new Vector3(300.5f, -0.5f, 0f), at);
            Assert.Equal(new Vector3(300f, 0f, 0f), cube.transform.position);
            Assert.Contains(next, cube.neighbourNodeArray);
            Assert.Contains(cube, next.neighbourNodeArray);
            Assert.False(TransportationMechanism.isInProgress);
            foreach (GameObject go in new[] { cube.gameObject, next.gameObject, post, mechanism.gameObject }) UnityEngine.Object.DestroyImmediate(go);
        }

        [Fact]
        public void AFloorButtonComesBackToWhereItRestsAndStaysUpOnceNothingStandsOnIt()
        {
            Session.StartInProcess();
            var node = new GameObject("test button node");
            node.transform.position = new Vector3(400f, 0f, 0f);
            var go = new GameObject("test button");
            // Parented without keeping world position, so the button sits at the node's (400, 0,
            // 0), the place the final assert expects it to come back to.
            go.transform.SetParent(node.transform, false);
            go.AddComponent<BoxCollider>().isTrigger = true;
            // RepeatBehaviour with an empty behaviour array, so only the button's own press and
            // release movement is under test.
            go.AddComponent<Jalvifen.Mechanics.Buttons.Button>().Init(new SelveLor.ButtonData { buttonType = Jalvifen.Mechanics.Buttons.ButonType.RepeatBehaviour }, new WELVEREX_Behaviour[0]);
            GameObject[] feet = Enumerable.Range(0, 2).Select(i => new GameObject("test foot " + i) { tag = "Player" }).ToArray();
            // Each foot carries a collider and a rigidbody and waits far off at (500, 500, 500)
            // until it is moved onto the button's trigger.
            foreach (GameObject foot in feet) { foot.AddComponent<BoxCollider>(); foot.AddComponent<Rigidbody>(); foot.transform.position = Vector3.one * 500f; }
            EngineLoop.Step();

            feet[0].transform.position = go.transform.position;   // on and off again before the button is down
            EngineLoop.Run(0.1f);
            feet[0].transform.position = Vector3.one * 500f;
            EngineLoop.Run(1f);
            foreach (GameObject foot in feet) foot.transform.position = go.transform.position;   // two on it, then off one by one
            EngineLoop.Run(1f);
            // With both feet on for a full second, the button rests pressed 0.1 below its node,
            // compared to three decimal places.
            Assert.Equal(-0.1f, go.transform.position.y, 3);
            // The feet leave one at a time, with 0.1 s between; the final second then has to bring
            // the button back to its resting place.
            foreach (GameObject foot in feet) { foot.transform.position = Vector3.one * 500f; EngineLoop.Run(0.1f); }
            EngineLoop.Run(1f);

            Assert.Equal(new Vector3(400f, 0f, 0f), go.transform.position);
            foreach (GameObject o in feet.Append(node)) UnityEngine.Object.DestroyImmediate(o);
        }

        [Fact]
        public void ATurnedMechanismSlidesAlongTheWorldAxisItEndsOn()
        {
            Session.StartInProcess();
            var mechanism = new GameObject("test transpose").AddComponent<TransposeMechanism>();
            mechanism.transform.position = new Vector3(450f, 0f, 0f);
            // A 90-degree turn about y points the local x axis along world -z, so a slide along
            // local x would change z. The asserts below need z to stay 0 halfway and x to end at
            // 451.
            mechanism.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            mechanism.direction = TRANSPOSE_DIRECTION.HORIZONTAL_X;
            mechanism.ignoreNodeMechanismProgress = true;
            EngineLoop.Step();

            mechanism.Behave();
            EngineLoop.Run(0.5f);
            // Checked midway too, so a slide that drifts along z and only then snaps to x still
            // fails.
            Assert.Equal(0f, mechanism.transform.position.z, 3);
            EngineLoop.Run(1f);
            Assert.Equal(new Vector3(451f, 0f, 0f), mechanism.transform.position);
            UnityEngine.Object.DestroyImmediate(mechanism.gameObject);
        }

        [Fact]
        public void TheHintChecksTakeOnlyFromAFullCubeAndPutOnlyOnAnEmptyOne()
        {
            Session.StartInProcess();
            // The player is moved onto the cube for the checks and put back at the end, because
            // the game is shared with the other in-process facts.
            Transform player = UnityEngine.Object.FindObjectOfType<PlayerAgent>().transform;
            Vector3 was = player.position;
            WELVEREX_NodeObject cube = Session.Node(1003, 600f, 0f, 0f);
            cube.gameObject.AddComponent<NodeMechanismTrigger>();
            WELVEREX_PathAPI.BakePath(new[] { cube });
            player.position = cube.PlayerPosition;
            var answers = new List<bool>();
            MessageKit<int, Action<bool>>.post(302, 1003, answers.Add);   // take from the empty cube, nothing carried

            var mechanism = new GameObject("test mechanism").AddComponent<TransportationMechanism>();
            mechanism.node = cube;
            EngineLoop.Step();
            var carried = new GameObject("test carried").AddComponent<TransportationMechanism>();
            MessageKit<NodeMechanismBehaviour>.post(1100, carried);
            MessageKit<int, Action<bool>>.post(301, 1003, answers.Add);   // put on the full cube, one carried

            MessageKit.post(1102);
            player.position = was;
            // Each check adds exactly one answer, and both must be no: there is nothing to take
            // from an empty cube and no room to put on a full one.
            Assert.Equal(new[] { false, false }, answers);
            foreach (GameObject go in new[] { cube.gameObject, mechanism.gameObject, carried.gameObject }) UnityEngine.Object.DestroyImmediate(go);
        }

        [Fact]
        public void UndoTakesBackTheLastRecordedActionFirst()
        {
            Session.StartInProcess();
            var undone = new List<SolutionRecorder.EventType>();
            Action<SolutionRecorder.Event> log = e => undone.Add(e.type);
            // Logs the type of each event sent back under 3004, in the order undo delivers them.
            MessageKit<SolutionRecorder.Event>.addObserver(3004, log);

            MessageKit<int, TransportationMechanismData>.post(3006, 999, new TransportationMechanismData());   // a cube move
            MessageKit<int, TransportationMechanismData>.post(3007, 999, new TransportationMechanismData());   // a mechanism taken
            MessageKit<int>.post(3008, 999);                                                                    // and put down
            // Three undos for three records, so each one should take back a single event.
            for (int i = 0; i < 3; i++) MessageKit.post(3004);

            MessageKit<SolutionRecorder.Event>.removeObserver(3004, log);
            // They were recorded as MoveCube, GetColor, SetColor, so last in, first out gives the
            // reverse order.
            Assert.Equal(new[] { SolutionRecorder.EventType.SetColor, SolutionRecorder.EventType.GetColor, SolutionRecorder.EventType.MoveCube }, undone);
        }
    }
}
