/*
 * Plain data holders for scheduling: tasks with durations, required skills and predecessor ids,
 * and resources with salaries, skill lists and assigned task ids, linked to each other only by
 * integer ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
 

namespace MSRCPSP
{
    public class Skill
    {
        public String type;
        public int level;
        public Skill(String type , int level)
        {
            this.type = type;
            this.level = level;
        }
    }
    public class Task
    {
        /// <summary>
        /// Neither constructor sets resourceId, so it stays 0 until assigned; starttime and endtime
        /// likewise start at 0.
        /// </summary>
        public int id, duration, resourceId;
        public Skill requiredSkill;
        public List<int> predecessors;
        /// <summary>
        /// Stays null when the four-argument constructor is used, so callers must check before
        /// reading it.
        /// </summary>
        public List<int> resources;
        public int starttime, endtime;
        public Task(int id , int duration , Skill requiredSkill , List<int> predecessors)
        {
            this.id = id;
            this.duration = duration;
            this.predecessors = predecessors;
            this.requiredSkill = requiredSkill;
        }
        public Task(int id, int duration, Skill requiredSkill, List<int> predecessors , List<int> resources)
        {
            this.id = id;
            this.duration = duration;
            this.predecessors = predecessors;
            this.requiredSkill = requiredSkill;
            this.resources = resources;
        }
    }

    public class Resource
    {
        public int id;
        public double salary;
        public List<Skill> skills;
        /// <summary>
        /// Null after the three-argument constructor; finish is never set here and defaults to 0.
        /// </summary>
        public List<int> tasks;
        public int finish;
        public Resource(int id, double salary, List<Skill> skill)
        {
            this.id = id;
            this.salary = salary;
            this.skills = skill;
        }
        public Resource(int id, double salary, List<Skill> skill , List<int> tasks)
        {
            this.id = id;
            this.salary = salary;
            this.skills = skill;
            this.tasks = tasks;
        }


    }
}
