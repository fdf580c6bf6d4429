/*
 * Shared helpers for the UI tests plus main-window tests. OpenLoaded shows the main window and
 * loads an instance through its own Load button. Click presses a button found by its designer
 * name, Output reads rtbOutput, and CloseAll shuts every open form. The tests cover the entry
 * point, each run button's report, pre-processing, step generation of a private method reached by
 * reflection, termination within a time limit, population printing checked against recomputed
 * makespans, and the pixels of the convergence chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace MSRCPSP.Tests
{
    public class MainWindowTests
    {
        internal static frmMainRCPSP OpenLoaded(string instance)
        {
            frmMainRCPSP f = new frmMainRCPSP();
            // A shown form is listed in Application.OpenForms, which CloseAll and the check tests
            // search.
            f.Show();
            f.Controls["txtFile"].Text = LoadTests.DataFile(instance);
            Click(f, "cmdLoad");
            return f;
        }

        /// <summary>
        /// Controls[name] searches only direct children, which all these buttons are; PerformClick
        /// runs the handler before returning.
        /// </summary>
        internal static void Click(Form f, string name)
        {
            ((Button)f.Controls[name]).PerformClick();
        }

        internal static string Output(Form f)
        {
            return f.Controls["rtbOutput"].Text;
        }

        internal static void CloseAll()
        {
            // The forms are copied to a list first, because closing a form removes it from
            // Application.OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Close();
        }

        [Fact]
        public void StartOpensTheMainWindow()
        {
            Form shown = null;
            EventHandler idle = null;
            // Application.Run blocks inside Main, so once the message loop goes idle this handler
            // detaches itself, records the showing form and closes it. That ends Run and lets the
            // Invoke below return.
            idle = (s, e) => { Application.Idle -= idle; shown = Form.ActiveForm ?? Application.OpenForms[0]; shown.Close(); };
            Application.Idle += idle;

            // The parameterless Main is invoked with no target and no arguments.
            typeof(frmMainRCPSP).Assembly.EntryPoint.Invoke(null, null);

            Assert.IsType<frmMainRCPSP>(shown);
        }

        [Theory]
        [InlineData("cmdCSM")]
        [InlineData("cmdCSMCaiTien")]
        [InlineData("cmdGA")]
        public void RunWritesTheBestMakespanAndItsSchedule(string button)
        {
            frmMainRCPSP f = OpenLoaded("sample.def");
            try
            {
                Assert.StartsWith("Tasks: 100\tResources: 5", Output(f));
                f.Controls["txtSothehe"].Text = "30";
                Click(f, button);

                string o = Output(f);
                // The best makespan must not exceed the first one and must equal the latest end
                // among the 100 task lines after it; the regex captures the last column of each
                // line.
                int first = int.Parse(Regex.Match(o, @"1st makespan: (\d+)").Groups[1].Value);
                int best = int.Parse(Regex.Match(o, @"Best makespan: (\d+)").Groups[1].Value);
                int[] ends = Regex.Matches(o.Substring(o.IndexOf("Best makespan")), @"\n\t\d+ - Q\d\.\d \|\d+ \|\d+ \|(\d+)")
                    .Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
                Assert.Equal(100, ends.Length);
                Assert.Equal(best, ends.Max());
                Assert.True(best <= first);
            }
            finally { CloseAll(); }
        }

        [Fact]
        public void PreProcessingLeavesDistinctIndividualsAndACheckedMakespan()
        {
            Schedule sch = new Schedule(LoadTests.Load("sample.def"));
            sch.RandomInitPopulation(5, true);

            Assert.Equal(5, sch.population.Select(p => string.Join(" ", p)).Distinct().Count());
            Assert.NotEqual(10000000, sch.makespan);
            // makespan must have moved off 10000000 and equal the makespan recomputed from
            // makespanSolution.
            Assert.Equal(sch.makespan, sch.getMakespanIndividual(sch.makespanSolution));
        }

        [Fact]
        public void CSMCaiTienDrawsNewStepsForEveryCuckoo()
        {
            Schedule sch = new Schedule(LoadTests.Load("sample.def"));
            sch.RandomInitPopulation(2);

            // Calls the private method with 50, 0.1 and the first individual; the results from
            // index 25 on must contain more than two distinct individuals.
            List<int>[] cuckoos = (List<int>[])typeof(Schedule).GetMethod("get_cuckoos_by_global_Caitien", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(sch, new object[] { 50, 0.1, sch.population[0] });
            Assert.True(cuckoos.Skip(25).Select(c => string.Join(" ", c)).Distinct().Count() > 2);
        }

        [Fact]
        public void CSMCaiTienFinishesWithAPopulationOfThree()
        {
            Schedule sch = new Schedule(LoadTests.Load("sample.def"));
            sch.fmain = new frmMainRCPSP();
            sch.sothehe = 30;
            sch.RandomInitPopulation(3);

            // Runs on a worker with a 20-second wait, so a run that never finishes fails the test
            // instead of blocking it; fmain is a window that is never shown.
            Assert.True(System.Threading.Tasks.Task.Run(() => sch.Dynamic_CSM_CaiTien()).Wait(20000));
        }

        /// <summary>
        /// skillLevels picks the recomputation that matches each button's fitness: the Dynamic_
        /// version for GA and CSM cải tiến, the plain one for CSM.
        /// </summary>
        [Theory]
        [InlineData("cmdGA", 6, 5, true)]
        [InlineData("cmdCSM", 50, 50, false)]
        [InlineData("cmdCSMCaiTien", 50, 50, true)]
        public void PopulationWritesEachIndividualAndItsFitness(string button, int size, int generations, bool skillLevels)
        {
            frmMainRCPSP f = OpenLoaded("sample.def");
            try
            {
                f.Controls["txtPopSize"].Text = size.ToString();
                f.Controls["txtSothehe"].Text = generations.ToString();
                Click(f, button);
                Click(f, "cmdPopulation");

                string o = Output(f);
                int best = int.Parse(Regex.Match(o, @"Best makespan: (\d+)").Groups[1].Value);
                List<int>[] individuals = Regex.Matches(o, @"Cá thể: \d+: ([\d ]+)").Cast<Match>()
                    .Select(m => m.Groups[1].Value.Trim().Split(' ').Select(int.Parse).ToList()).ToArray();
                int[] fitness = Regex.Match(o, @"Fitness: ([\d ]+)").Groups[1].Value.Split(' ').Select(int.Parse).ToArray();
                Assert.Equal(size, individuals.Length);
                Assert.All(individuals, s => Assert.Equal(100, s.Count));
                Assert.Equal(best, fitness.Min());
                Schedule check = new Schedule(LoadTests.Load("sample.def"));
                // The fitness line must equal, in order, each printed individual's makespan
                // recomputed on a fresh Schedule.
                Assert.Equal(fitness, individuals.Select(i => skillLevels ? check.Dynamic_getMakespanIndividual(i) : check.getMakespanIndividual(i)));
            }
            finally { CloseAll(); }
        }

        [Fact]
        public void GraphDrawsTheConvergenceWithinItsMakespansAcrossTheWindow()
        {
            frmMainRCPSP f = OpenLoaded("sample.def");
            try
            {
                Click(f, "cmdCSM");
                Click(f, "cmdGraph");
                frmVeDothi g = Application.OpenForms.OfType<frmVeDothi>().Single();
                // These bounds mirror the chart's scaling: baseline 70 pixels above the bottom,
                // halved when the peak plus 50 passes it. For example, height 400 gives bm 330,
                // and a maximum of 300 gives MpH 2, so top is 330 − 150 − 1 = 179. One pixel of
                // slack is allowed on each side.
                int bm = g.Height - 70, MpH = (g.sch.lstdothi.Max() + 50 > bm) ? 2 : 1;
                int top = bm - g.sch.lstdothi.Max() / MpH - 1, low = bm - g.sch.lstdothi.Min() / MpH + 1;

                int columns = 0;
                using (Bitmap b = new Bitmap(g.Width, g.Height))
                {
                    g.DrawToBitmap(b, new Rectangle(0, 0, g.Width, g.Height));
                    for (int x = 11; x < b.Width; x++)
                    {
                        bool red = false;
                        for (int y = 0; y < bm; y++)
                            if (b.GetPixel(x, y).ToArgb() == Color.Red.ToArgb() && !g.Controls["lbmp"].Bounds.Contains(x, y))
                            {
                                Assert.InRange(y, top, low);
                                red = true;
                            }
                        if (red) columns++;
                    }
                }
                // Red must appear in more than half of the window's columns, so the curve spans
                // the window.
                Assert.True(columns > g.Width / 2, columns + " columns of " + g.Width);
            }
            finally { CloseAll(); }
        }
    }
}
