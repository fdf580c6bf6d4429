/*
 * Reads a text problem definition into a list of resources and a list of tasks, then links each
 * task to every resource whose skills meet the task's requirement. readDefinition reads the whole
 * file, takes counts from fixed header lines, and hands fixed line ranges to readResources and
 * readTasks. validateData must run after readDefinition has filled both lists, because it fills
 * the index lists on both sides. Ids in the file are 1-based and are stored 0-based.
 */
using System;
using System.IO;
using System.Collections.Generic;


namespace MSRCPSP
{
    public class MSRCPSPIO
    {
        public List<Task> tasks;
        public List<Resource> resources;

       
        public MSRCPSPIO()
        {

        }
        /// <summary>
        /// On success msg becomes "100"; if the file is missing or an IOException occurs, msg gets
        /// the exception text and the method returns before that.
        /// </summary>
        public void readDefinition(string fileName, ref string msg)
        {
            StreamReader inputReader;

           int  taskNum, resourceNum, precedenceNum, skillNum;
                      
            try
            {
                inputReader = new StreamReader(fileName) ;
            }
            catch (FileNotFoundException fnfe)
            {
                msg = fnfe.Message;
                return;
            }
            try
            {
             
                string sContent = inputReader.ReadToEnd();
                // Both line endings are accepted, and empty entries are kept, so the fixed line
                // indexes below stay in place.
                string[] content = sContent.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                
                taskNum = int.Parse(content[10].Split(':')[1].Trim());
                resourceNum = int.Parse(content[11].Split(':')[1].Trim());
                precedenceNum = int.Parse(content[12].Split(':')[1].Trim());
                skillNum = int.Parse(content[13].Split(':')[1].Trim());
 
                // Resource lines start at index 16, and task lines start two lines after the
                // resource block; with 4 resources, tasks start at index 22.
                readResources(content, 16, resourceNum);
                readTasks(content, 16 + resourceNum + 2, taskNum);
             
               
            }
            catch (IOException ioe)
            {
                msg = ioe.Message;
                return;
            }
            finally
            {
                // This runs even when parsing throws, so the file handle is released.
                inputReader.Close();
            }
            msg = "100";
        }
        /// <summary>
        /// Returns true when any skill has the same type and a level at least the required one;
        /// needing ("A", 2) is met by ("A", 3) but not by ("A", 1). An empty list gives false.
        /// </summary>
        public bool checkSkillOK(List<Skill> ss, Skill sOfTask)
        {
            foreach (Skill si in ss)
            {
                if (si.type == sOfTask.type && si.level >= sOfTask.level)
                    return true;
            }
             return false;
        }
        /// <summary>
        /// Each task's resource list is rebuilt on every call, but a resource's task list is only
        /// created when it is null and is otherwise appended to.
        /// </summary>
        public void validateData()
        {
            for (int i = 0; i < tasks.Count; i++)
            {
                tasks[i].resources = new List<int>();
                for (int j = 0; j < resources.Count; j++)
                {

                    if (resources[j].tasks == null)
                        resources[j].tasks = new List<int>();
                    if (checkSkillOK(resources[j].skills, tasks[i].requiredSkill) == true)
                    {
                        // Both sides store list positions, not ids.
                        tasks[i].resources.Add(j);
                        resources[j].tasks.Add(i);
                    }


                }
            }
        }
        private void readResources(string[] ss, int istart, int numResources)
        {
            resources = new List<Resource>();
            string s, t;
            double salary;
            for (int i = istart; i < istart + numResources; i++)
            {

                // Spaces are removed before splitting on tabs, so "Q: 3" becomes "Q:3" and the
                // fields must be separated by tabs.
                s = ss[i].Replace(" ", "");
                string[] temp = s.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                int j, level, id;
         
                id = int.Parse(temp[0]) - 1;
                // The invariant culture makes "12.5" parse the same way in any locale.
                salary = double.Parse(temp[1], System.Globalization.CultureInfo.InvariantCulture);

                List<Skill> ls = new List<Skill>();
                // Every field after id and salary is a "type:level" skill, and there may be none.
                for (j = 2; j < temp.Length; j++)
                {
                    string[] stt = temp[j].Trim().Split(':');
                    t = stt[0];
                    level = int.Parse(stt[1]);
                    ls.Add(new Skill(t, level));
                }
                resources.Add(new Resource(id, salary, ls));
            }
        }
        private void readTasks(string[] ss, int istart, int numTasks)
        {
            tasks = new List<Task>();
            string s;

            for (int i = istart; i < istart + numTasks; i++)
            {

                s = ss[i].Replace(" ", "");
                string[] temp = s.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                int j, id, duration;
 
                // A task line is id, duration, one required "type:level" skill, then any number of
                // 1-based predecessor ids.
                id = int.Parse(temp[0]) - 1;
                duration = int.Parse(temp[1]);
                string[] skillS = temp[2].Trim().Split(':');
                Skill t = new Skill(skillS[0], int.Parse(skillS[1]));
                List<int> predecessors = new List<int>();
                for (j = 3; j < temp.Length; j++)
                {
                    predecessors.Add(int.Parse(temp[j].Trim()) - 1);
                }
                tasks.Add(new Task(id, duration, t, predecessors));
            }
        }
     }
}
