/*
 * Checks the main menu's start-up and the ClickArea hit test. The start test saves a company and
 * empties the airport, aircraft, cargo category and player stores. It then invokes the main menu's
 * private timer1_Tick through reflection and checks that everything is read back from the scenery,
 * data and profile files.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CPilot;
using Xunit;

namespace CargoPilot.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsSceneryAircraftCargoAndProfileThenStopsAtTheDemoCheck()
        {
            Game.Screens();
            Game.NewCompany("Cessna", "KAWO");
            CPPlayer.save(CPPlayer.filePrefix);
            CPAirportList.AptIx.Clear();
            CPAircraftList.AcftIx.Clear();
            CPCargoCatList.cargoCatIx.Clear();
            CPPlayer.clear();
            // timer1_Tick is private, so it is fetched with NonPublic | Instance binding flags and
            // invoked with a null sender.
            MethodInfo tick = typeof(frmMainMenu).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance);

            int dialogs = Game.Dismissing(() => tick.Invoke(Program.frmMain, new object[] { null, EventArgs.Empty }));

            // Twelve airports come back in key order; CYVR, written only to the inactive scenery
            // folder, is absent.
            Assert.Equal(new[] { "KAWO", "KBFI", "KBOI", "KGEG", "KLAX", "KMRY", "KPAE", "KPDX", "KPWT", "KSAC", "KSEA", "KSFO" }, CPAirportList.AptIx.Keys.ToArray());
            // KBFI's runway 13 yields both ends, 13 and 31, while runway 14, deleted by the add-on
            // layer, is gone.
            Assert.Equal(new[] { "13", "31" }, CPAirportList.AptIx["KBFI"].RwyIx.Keys.ToArray());
            Assert.Equal("111.70", CPAirportList.AptIx["KSEA"].RwyIx["16"].ILS_Fq);
            Assert.Equal(3, CPAircraftList.AcftIx.Count);
            Assert.Equal(8, CPCargoCatList.cargoCatIx.Count);
            Assert.Equal("Air", CPPlayer.companyName);
            Assert.Equal("Cessna Grand Caravan Cargo", CPPlayer.PlayerAcftIx.Single().qualifName());
            // the demo value is never written here, so the start ends expired with only Exit
            Assert.Equal(0, CPDemo.registryCheckStatus());
            Assert.Equal(1, dialogs);
            Assert.Equal("This demo version has expired.", CPMessageBox.mainText);
            Assert.Equal(-1, Game.Field<ClickArea>(Program.frmMain, "clickArea1").hitTest(new Point(650, 250)));
            Assert.True(Game.Field<Button>(Program.frmMain, "button5").Enabled);
        }

        [Fact]
        public void ClickAreaHitTestGivesThePolygonIndexOrNone()
        {
            ClickArea area = new ClickArea();
            area.AddPolygon("Square", new[] { new Point(0, 0), new Point(100, 0), new Point(100, 100), new Point(0, 100) });
            area.AddPolygon("Triangle", new[] { new Point(200, 0), new Point(300, 0), new Point(200, 100) });

            // Polygons are indexed in the order added. (210, 10) lies inside the triangle, since x
            // + y = 220 ≤ 300 under its long edge, while (290, 90) gives 380 and lies outside.
            // (150, 50) falls in the gap between the shapes.
            Assert.Equal(0, area.hitTest(new Point(50, 50)));
            Assert.Equal(1, area.hitTest(new Point(210, 10)));
            Assert.Equal(-1, area.hitTest(new Point(290, 90)));
            Assert.Equal(-1, area.hitTest(new Point(150, 50)));
        }
    }
}
