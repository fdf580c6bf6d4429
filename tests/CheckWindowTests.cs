/*
 * UI tests that reach the check window through the main window. Each helper builds on the previous
 * one: OpenCheckWindow loads an instance and presses the main Check button. CheckOnSmall types an
 * individual for small.def and presses Check. PressInChartAndWriteOut also opens the chart, fills
 * its index box, presses one chart button and then cmdWrite to send the result back. Every test
 * closes all forms in finally, so the next lookup by Single finds exactly one window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace MSRCPSP.Tests
{
    public class CheckWindowTests
    {
        static frmCheck1Cathe OpenCheckWindow(string instance)
        {
            MainWindowTests.Click(MainWindowTests.OpenLoaded(instance), "cmdCheck");
            // Single throws if a window from another test is still open.
            return Application.OpenForms.OfType<frmCheck1Cathe>().Single();
        }

        static frmCheck1Cathe CheckOnSmall(string cathe)
        {
            frmCheck1Cathe f = OpenCheckWindow("small.def");
            f.Controls["txtCathe"].Text = cathe;
            MainWindowTests.Click(f, "cmdCheck");
            return f;
        }

        static frmCheck1Cathe PressInChartAndWriteOut(string cathe, string ridx, string button)
        {
            frmCheck1Cathe f = CheckOnSmall(cathe);
            MainWindowTests.Click(f, "cmdVe");
            frmVe chart = Application.OpenForms.OfType<frmVe>().Single();
            // txtridx selects the resource the chart button acts on; an empty value is tested
            // separately below.
            chart.Controls["txtridx"].Text = ridx;
            MainWindowTests.Click(chart, button);
            MainWindowTests.Click(chart, "cmdWrite");
            return f;
        }

        /// <summary>
        /// On small.def the individual "0 0 1 1" ends at 12 on resource 2, where task 4 follows
        /// task 3. The gap report lists 5 for position 2 on that resource.
        /// </summary>
        [Fact]
        public void CheckSchedulesAnIndividualAfterItsPredecessorAndFindsTheGap()
        {
            try
            {
                frmCheck1Cathe f = CheckOnSmall("0 0 1 1");

                string o = MainWindowTests.Output(f);
                Assert.Contains("Makespan: 12 - R:2", o);
                Assert.Contains("Resource 2:\n\t3 - Q2.1 |0 |2 |2\n\t4 - Q1.1 |8 |5 |12", o);
                Assert.Contains("R2\t vitri 2 : 5", o);
            }
            finally { MainWindowTests.CloseAll(); }
        }

        [Fact]
        public void ATaskStartsTheDayAfterAPredecessorThatEndsOnTheDayItWouldStart()
        {
            try
            {
                frmCheck1Cathe f = OpenCheckWindow("small.def");
                // Index 2 is task 3, the one on resource 2 ahead of task 4; its longer duration
                // must not pull task 4 earlier than day 8.
                f.sch.data.tasks[2].duration = 6; // task 4 would then start on day 7, the day its predecessor task 2 ends
                f.Controls["txtCathe"].Text = "0 0 1 1";
                MainWindowTests.Click(f, "cmdCheck");
                MainWindowTests.Click(f, "cmduutien");

                // There are two matches because Check writes the schedule and Ưu tiên appends it
                // again without clearing. The makespan recomputed directly must agree and stay at
                // 12.
                Assert.Equal(2, Regex.Matches(MainWindowTests.Output(f), Regex.Escape("Resource 2:\n\t3 - Q2.1 |0 |6 |6\n\t4 - Q1.1 |8 |5 |12")).Count);
                Assert.Equal(12, f.sch.Dynamic_getMakespanIndividual(new List<int> { 0, 0, 1, 1 }));
            }
            finally { MainWindowTests.CloseAll(); }
        }

        [Fact]
        public void DefaultSchedulesTheBuiltInIndividual()
        {
            try
            {
                frmCheck1Cathe f = OpenCheckWindow("sample.def");
                MainWindowTests.Click(f, "cmdDefault");

                string o = MainWindowTests.Output(f);
                Assert.Contains("Resource 2:\n\t1 - Q1.2 |0 |37 |37\n", o);
                // One "\n\t<id> - " line per task, so all 100 tasks of sample.def are placed.
                Assert.Equal(100, Regex.Matches(o, @"\n\t\d+ - ").Count);
            }
            finally { MainWindowTests.CloseAll(); }
        }

        /// <summary>
        /// After a GA run, the box holds the run's best individual. Because sChecked is still null,
        /// Ưu tiên checks that text itself, and the result must match an explicit Check followed by
        /// Ưu tiên.
        /// </summary>
        [Fact]
        public void UuTienBeforeCheckWorksOnTheIndividualInTheBoxAfterARun()
        {
            try
            {
                frmMainRCPSP m = MainWindowTests.OpenLoaded("sample.def");
                m.Controls["txtSothehe"].Text = "30";
                MainWindowTests.Click(m, "cmdGA");
                MainWindowTests.Click(m, "cmdCheck");
                frmCheck1Cathe f = Application.OpenForms.OfType<frmCheck1Cathe>().Single();

                MainWindowTests.Click(f, "cmduutien");
                string first = MainWindowTests.Output(f);
                MainWindowTests.Click(f, "cmdCheck");
                MainWindowTests.Click(f, "cmduutien");
                string second = MainWindowTests.Output(f);

                // Compares everything from the last "Makespan: " line to the end of each output.
                Assert.Equal(second.Substring(second.LastIndexOf("Makespan: ")), first.Substring(first.LastIndexOf("Makespan: ")));
            }
            finally { MainWindowTests.CloseAll(); }
        }

        [Fact]
        public void ChartMoveIsWrittenBackToTheCheckWindow()
        {
            try
            {
                // Moving left on resource 2 changes the fourth gene from 1 to 0, putting task 4 on
                // resource 1, which then holds the makespan.
                frmCheck1Cathe f = PressInChartAndWriteOut("0 0 1 1", "2", "cmdMoveLeft");

                Assert.Equal("0 0 1 0", f.Controls["txtCathe"].Text);
                string o = MainWindowTests.Output(f);
                Assert.Contains("Makespan: 12 - R:1", o);
                Assert.Contains("Resource 1:\n\t1 - Q1.1 |0 |4 |4\n\t2 - Q1.2 |5 |3 |7\n\t4 - Q1.1 |8 |5 |12", o);
            }
            finally { MainWindowTests.CloseAll(); }
        }

        [Fact]
        public void ChartRotateWithAnEmptyIndexBoxWorksOnTheMakespansResource()
        {
            try
            {
                // The starting individual is the result of the move test. With no index, the
                // rotation acts on resource 1, where the makespan lies, and tasks 1 and 2 swap
                // order while task 4 keeps its slot.
                frmCheck1Cathe f = PressInChartAndWriteOut("0 0 1 0", "", "cmdrotate");

                Assert.Contains("Resource 1:\n\t2 - Q1.2 |0 |3 |3\n\t1 - Q1.1 |4 |4 |7\n\t4 - Q1.1 |8 |5 |12", MainWindowTests.Output(f));
            }
            finally { MainWindowTests.CloseAll(); }
        }
    }
}
