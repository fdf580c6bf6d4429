/*
 * Tests for reading definition files from the data folder beside the test binaries. Load is the
 * shared helper: it requires the "100" success message and runs validation, as the main window
 * does. Parallel runs are switched off for the whole assembly, because these tests change the
 * current culture and the UI tests search Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MSRCPSP.Tests
{
    public class LoadTests
    {
        public static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        public static MSRCPSPIO Load(string name)
        {
            string msg = "";
            MSRCPSPIO io = new MSRCPSPIO();
            io.readDefinition(DataFile(name), ref msg);
            Assert.Equal("100", msg);
            io.validateData();
            return io;
        }

        [Fact]
        public void ReadsTasksAndFindsResourcesQualifiedBySkillTypeAndLevel()
        {
            MSRCPSPIO io = Load("small.def");

            Assert.Equal(4, io.tasks.Count);
            Assert.Equal(2, io.resources.Count);
            Assert.Equal("Q2", io.resources[1].skills[1].type);
            Assert.Equal("Q1", io.tasks[3].requiredSkill.type);
            Assert.Equal(1, io.tasks[3].requiredSkill.level);
            Assert.Equal(new List<int> { 1 }, io.tasks[3].predecessors);
            // Resource lists are 0-based indices of qualified resources. Task 1 fits both
            // resources, while the Q1 level 2 and Q2 tasks fit one each.
            Assert.Equal(new List<int> { 0, 1 }, io.tasks[0].resources);
            Assert.Equal(new List<int> { 0 }, io.tasks[1].resources); // Q1 level 2: only resource 1
            Assert.Equal(new List<int> { 1 }, io.tasks[2].resources); // Q2: only resource 2
            Assert.Equal(new List<int> { 0, 1, 3 }, io.resources[0].tasks);
        }

        [Fact]
        public void ReadsDotDecimalSalariesWhereTheCultureWritesDecimalCommas()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // vi-VN writes decimal commas, so this passes only if the dot-decimal salary in the
            // file is parsed independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("vi-VN");
            try
            {
                Assert.Equal(25.5, Load("small.def").resources[1].salary);
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        /// <summary>
        /// A failed read must leave a message other than "100" that names the file.
        /// </summary>
        [Fact]
        public void MissingFileLeavesTheReadersMessage()
        {
            string msg = "";
            new MSRCPSPIO().readDefinition(DataFile("missing.def"), ref msg);

            Assert.NotEqual("100", msg);
            Assert.Contains("missing.def", msg);
        }
    }
}
