using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System;
using MathNet.Numerics.Distributions;
using System.Linq;

namespace MSRCPSP
{
    /// <summary>
    /// A solution ("cathe") maps task index to resource index, and svector_last[r] lists the tasks
    /// of resource r in execution order. Every evaluation overwrites starttime and endtime on the
    /// shared data.tasks, so those values describe only the most recently evaluated solution.
    /// </summary>
    public class Schedule
    {
        string msg;
        public int makespan = 0;
        public List<int> makespanSolution;
        public int[] svector;
        public List<int>[] svector_last;
        public List<int>[] makespan_svector_last;
        public string sScheduleResourceTasks;
        public string sMakespanChange;
        public int makespanResourceIndex = 0;

        public List<int> gbest;
        public List<int> lbest;
        public frmMainRCPSP fmain;
        public frmCheck1Cathe fmain1;
        public int tcount;
        public int rcount;

        public List<int>[] population;
        public MSRCPSPIO data;
        public int[] fitness;
        public int[] makespans;
        public int sothehe;

        List<int> catheDefault;
        public double pa = 0.25;
        public double pa_number_differ;
        public double pa_global;
        bool bNewMakespan;
        public List<int> lstdothi;
        int mp_current;
        static Random random = new Random();
        double[] lech = {
                        0.15,   0.2,   0.25,  0.3,   0.35,  0.4,   0.5,   0.55,  0.6};
        /// <summary>
        /// makespan starts far above any real schedule so the first evaluated one becomes the best.
        /// sothehe is the number of epochs the search loops run.
        /// </summary>
        public Schedule()
        {
            pa = 0.25f;
            pa_global = 0.15;
            pa_number_differ = 0.2d;
            makespan = 10000000;
            sothehe = 100;

            int[] defaultCathe = new int[]{
1, 3, 4, 2, 3, 0, 0, 3, 0, 4, 4, 2, 1, 1, 4, 0, 2, 4, 3, 4, 0, 2, 2, 0, 1, 4, 4, 3, 2, 2, 3, 1, 1, 1, 2, 0, 1, 3, 2, 0, 0, 2, 0, 4, 3, 1, 2, 2, 2, 3, 3, 4, 0, 0, 4, 3, 3, 0, 4, 4, 4, 0, 3, 0, 0, 0, 0, 0, 4, 0, 1, 0, 3, 1, 3, 1, 2, 0, 2, 1, 3, 0, 3, 2, 3, 1, 4, 4, 1, 2, 3, 2, 4, 4, 4, 2, 4, 0, 2, 4
            };

            // Used by checkMp. It needs at least tcount entries, and only entries below rcount get
            // a task placed.
            catheDefault = new List<int>(defaultCathe);
        }

        public void checkMp()
        {
            getMakespanIndividual(catheDefault);
            sScheduleResourceTasks = ScheduleResourceTasks();
        }
        /// <summary>
        /// data must already be loaded and validated. tcount and rcount are captured here, and the
        /// search reads task.resources.
        /// </summary>
        public Schedule(MSRCPSPIO ioData) : this()
        {
            data = ioData;
            svector = new int[data.tasks.Count];
            tcount = data.tasks.Count;
            rcount = data.resources.Count;
            makespanSolution = new List<int>();
        }

        /// <summary>
        /// The upper bound is exclusive: RandomBetween(0, n) yields 0..n-1.
        /// </summary>
        private int RandomBetween(int min, int max)
        {
            return random.Next(min, max);
        }

        private int RandomBetween1(int min, int max)
        {
            Random rnd = new Random();
            int n = rnd.Next(min, max);
            return n;
        }

        /* Hàm khởi tạo quần thể ngẫu nhiên
       * Tham số: pop_size - kích thước quần thể   
       * bTienXuly là cờ cho biết tiền xử lý hoặc không
       */
        public void RandomInitPopulation(int pop_size, bool bTienXuly=false)
        {
            // lấy ngẫu nhiên từ 0 đến pa_number_differ*tcount phần tử cho ngẫu nhiên dãy tác vụ
            int nRandomNumber = (int)(data.tasks.Count - pa_number_differ * data.tasks.Count);

            // With 40 tasks and pa_number_differ 0.2, nRandomNumber is 32. Individuals after the
            // first redraw tasks 0..31 and copy tasks 32..39 from individual 0.
            fitness = new int[pop_size];
            makespans = new int[pop_size];
            population = new List<int>[pop_size];
            int i, j = 0;
            for (i = 0; i < pop_size; i++)
            {
                population[i] = new List<int>();
                // Fitness starts at 100000 so the first real evaluation, which replaces on
                // less-or-equal, always wins.
                fitness[i] = (int)Math.Pow(10, 5); /* vì chạy quá lâu nên giảm giá trị lại */
            }

            // Khởi tạo mẫu đầu tiên: tác vụ nào có ít tài nguyên nhất thì sẽ ưu tiên chọn 
            for (i = 0; i < tcount; i++)
            {
                // Every task needs at least one eligible resource; an empty list makes the
                // indexing below throw.
                if (data.tasks[i].resources.Count == 1)
                    j = 0;
                else
                {
                    j = RandomBetween(0, data.tasks[i].resources.Count);
                }
                population[0].Add(data.tasks[i].resources[j]);
            }

            // mẫu còn lại được gọi theo mẫu đầu tiên và pa_number_differ
            for (int p = 1; p < pop_size; p++)
            {
                for (i = 0; i < nRandomNumber; i++)
                {
                    if (data.tasks[i].resources.Count == 1)
                        j = 0;
                    else
                    {
                        j = RandomBetween(0, data.tasks[i].resources.Count);
                        Debug.Write(" "+j);
                    }
                    population[p].Add(data.tasks[i].resources[j]);
                }
                for (i = nRandomNumber; i < tcount; i++)
                {
                    population[p].Add(population[0][i]);
                }
            }
            // Without the flag, individuals are left unevaluated.
            if(!bTienXuly) return;
            int max_iter = 10;
            for (int p = 0; p < pop_size; p++)
            {
                // makespanSolution aliases population[p], and New_FindAndMove edits
                // makespanSolution in place, so each individual is improved directly.
                makespanSolution = population[p];
                getMakespanIndividual(makespanSolution);
                for (int iter = 0; iter < max_iter; iter++)
                    New_FindAndMove();

            }
        }

        /// <summary>
        /// Individuals are numbered from 1. Without bdebug, fmain must be set.
        /// </summary>
        public void PrintPopulation(bool bdebug = false)
        {
            string s = "";
            for (int i = 0; i < population.Length; i++)
            {
                s = "\nCá thể: " + (i + 1) + ": " + string.Join(" ", population[i]);
                if (bdebug)
                    Debug.Write(s);
                else
                    fmain.writeOutput(s, false, false);
            }
        }

        public void PrintFitness(bool bdebug = false)
        {
            string s = "";
            s = "\n\t Fitness: " + string.Join(" ", fitness);
            if (bdebug)
                Debug.Write(s);
            else
                fmain.writeOutput(s, false, false);
        }

        public void Check1Cathe(List<int> cathe)
        {
            // The list is kept by reference, not copied.
            makespan = getMakespanIndividual(cathe);
            makespanSolution = cathe;
            sScheduleResourceTasks = ScheduleResourceTasks();
        }

        /// <summary>
        /// Uses the shared generator, so draws continue the same random sequence as RandomBetween.
        /// </summary>
        double[] randn(int sampleSize)
        {
            double[] sample = new double[sampleSize];
            Normal dstr = new Normal(random);
            dstr.Samples(sample);
            return sample;
        }

        double randc(double location, double scale)
        {
            Cauchy dstr = new Cauchy(location, scale);
            double kq = dstr.Sample();
            return kq;
        }

        double mean(List<double> arr)
        {
            double sum = 0;
            for (int i = 0; i < arr.Count; i++)
                sum += arr[i];

            // An empty list gives NaN, since 0.0 / 0 is NaN for doubles.
            return (sum / arr.Count);
        }

        /*
         * Hàm trả về dãy tác vụ được thực hiện theo từng tài nguyên: 
         * ví dụ:    R01 --> 4 --> 12 --> 24 --> 21...      
         */
        public string ScheduleResourceTasks()
        {
            // Reads svector_last and task times from the last evaluation, so evaluate the solution
            // of interest first. Numbers are shown 1-based as "task - type.level |start |duration
            // |end".
            string skq = "";
            // tạo mảng tài nguyên:
            int tidx;
            for (int i = 0; i < svector_last.Length; i++)
            {
                skq += "\nResource " + (i + 1) + ":";
                for (int j = 0; j < svector_last[i].Count; j++)
                {
                    tidx = svector_last[i][j];
                    skq += "\n\t" + (tidx + 1) + " - " + data.tasks[tidx].requiredSkill.type + "." + data.tasks[tidx].requiredSkill.level + " |" + data.tasks[tidx].starttime + " |" + data.tasks[tidx].duration + " |" + data.tasks[tidx].endtime;
                }
            }
            return skq;
        }

        private void buildScheduleIndividual(List<int> cathe)
        {
            // tạo mảng tài nguyên:
            svector_last = new List<int>[rcount];
            for (int i = 0; i < rcount; i++)
            {
                svector_last[i] = new List<int>();
            }

            // Tasks land on each resource in ascending task index order. An entry outside
            // 0..rcount-1 leaves its task unscheduled.
            for (int i = 0; i < rcount; i++)
            {
                for (int j = 0; j < tcount; j++)
                {
                    if (cathe[j] == i)
                    {
                        svector_last[i].Add(j);
                    }
                }
            }

            int tidx, previousTask;
            // This pass packs each resource back to back. The first task gets start 0 and end =
            // duration. Each later task starts the day after the previous end, with its end
            // inclusive: durations 3 then 2 give 0..3 and 4..5.
            for (int rindex = 0; rindex < rcount; rindex++)
            {
                for(int j = 0;j<svector_last[rindex].Count;j++)
                {
                    tidx = svector_last[rindex][j];
                    if (j == 0)
                    {
                        data.tasks[tidx].starttime = 0;
                        data.tasks[tidx].endtime = data.tasks[tidx].duration;
                    }
                    else
                    {
                        // Có thực hiện hay không?
                        previousTask = svector_last[rindex][j - 1];
                        data.tasks[tidx].starttime = data.tasks[previousTask].endtime + 1;
                        data.tasks[tidx].endtime = data.tasks[tidx].duration + data.tasks[tidx].starttime - 1;
                    }
                }
            }

            int  ngaybatdau,ngaybatdaukhac;
            // This pass pushes a task past its latest-finishing predecessor: predecessors ending
            // on 5 and 8 give start 9. It runs once in task index order, reading predecessor times
            // as they stand at that point.
            for (int i = 0; i < tcount; i++)
            {
                /* Kiểm tra có predessesors hay không, nếu có thì tính lại thời gian thực hiện */
                if (data.tasks[i].predecessors == null || data.tasks[i].predecessors.Count == 0)
                {
                    continue;
                }
                /* Tính ngày lớn nhất */
                ngaybatdau = data.tasks[data.tasks[i].predecessors[0]].endtime;
                for (int j = 1; j < data.tasks[i].predecessors.Count; j++)
                {
                    ngaybatdaukhac = data.tasks[data.tasks[i].predecessors[j]].endtime;
                    if (ngaybatdaukhac > ngaybatdau)
                        ngaybatdau = ngaybatdaukhac;
                }

                /* cập nhật lại ngày bắt đầu, ngày kết thúc nếu cần */
                if (ngaybatdau >= data.tasks[i].starttime)
                {
                    // A predecessor ending on the task's own start day still forces the shift,
                    // since start must be strictly after every predecessor end.
                    data.tasks[i].starttime = ngaybatdau + 1;
                    data.tasks[i].endtime = ngaybatdau + 1 + data.tasks[i].duration - 1;
                }
            }
            // kiểm tra với dãy trước thời gian hoàn thành dãy cuối cùng
            for (int rindex = 0; rindex < rcount; rindex++)
            {
                // This pass restores the resource order after the predecessor shifts, so no two
                // tasks on one resource overlap.
                for (int j = 1; j < svector_last[rindex].Count; j++)
                {
                    tidx = svector_last[rindex][j];
                    previousTask = svector_last[rindex][j - 1];
                    if (data.tasks[tidx].starttime < data.tasks[previousTask].endtime + 1)
                    {
                        data.tasks[tidx].starttime = data.tasks[previousTask].endtime + 1;
                        data.tasks[tidx].endtime = data.tasks[tidx].duration + data.tasks[tidx].starttime - 1;
                    }
                }
            }
        }

        /*
         * Dãy tài nguyên được thể hiện qua mảng nguyên
         * bên trong mỗi dãy tài nguyên lưu dãy tác vụ thực hiện của tài nguyên đó
         * vector là mặc định 1 2 3...tcount
         * các tác vụ mặc định đều có endtime và starttime (0)
         * Thể hiện dãy tài nguyên
         * */
        public int getMakespanIndividual(List<int> cathe)
        {
            // makespan is the largest end day among the last tasks of all non-empty resources.
            buildScheduleIndividual(cathe);
            // Tính endtime lớn nhất cho các resource task
            int i, tidx;
            double kq = 0;
            makespanResourceIndex = 0;
            for (i = 0; i < rcount; i++)
            {
                if (svector_last[i].Count == 0)
                    continue;
                tidx = svector_last[i][svector_last[i].Count - 1];
                if (kq == 0)
                    kq = data.tasks[tidx].endtime;
                else
                if (kq < data.tasks[tidx].endtime)
                {
                    kq = data.tasks[tidx].endtime;
                    makespanResourceIndex = i;
                }
            }
            // Stored 1-based; callers subtract 1 to get the resource index.
            makespanResourceIndex++;
            return (int)kq;
        }

        /* Làm tròn các giá trị và đưa về tài nguyên thực hiện được */
        List<int> simplebound(List<double> cathe)
        {
            List<int> kq = new List<int>();
            for (int i = 0; i < cathe.Count; i++)
            {
                // Math.Round rounds halves to even, so 2.5 gives 2. Abs folds negative values
                // back, so -1.6 gives 2.
                double a = Math.Round(cathe[i]);
                a = Math.Abs(a);
                kq.Add(Convert.ToInt32(a));
            }
            // The repair makes every entry an eligible resource.
            return checkTaiNguyenThuchien(kq);
        }

        /* Hàm kiểm tra, có thực hiện được tác vụ hay không */
        List<int> checkTaiNguyenThuchien(List<int> cathe)
        {
            // Edits the list in place and returns the same list.
            int tainguyen, idx;
            for (int i = 0; i < cathe.Count; i++)
            {
                /* Với task mà chỉ có 1 tài nguyên duy nhất thực hiện thì OK */
                if (data.tasks[i].resources.Count == 1)
                {
                    cathe[i] = data.tasks[i].resources[0];
                }
                else
                {
                    tainguyen = cathe[i];
                    idx = data.tasks[i].resources.IndexOf(tainguyen);
                    /* Với task mà không có tài nguyên trong số các task được thực hiện, thì...assign lại */
                    if (idx < 0)
                    {
                        // An ineligible value is folded into the eligible list by remainder:
                        // eligible [1, 3, 4] and value 7 give 7 % 3 = 1, so resource 3. The value
                        // must be non-negative, which simplebound ensures.
                        idx = tainguyen % data.tasks[i].resources.Count;
                        tainguyen = data.tasks[i].resources[idx];
                        cathe[i] = tainguyen;
                    }
                }
            }
            return cathe;
        }

        /* So sanh 2 phương án lịch trình trả về độ chênh lệch giữa 2 phương án */
        List<int> sosanh2Cathe(List<int> cathe, List<int> cathe1)
        {
            List<int> kq = new List<int>();
            for (int i = 0; i < cathe.Count; i++)
            {
                // cathe1 must be at least as long as cathe.
                kq.Add(cathe[i] - cathe1[i]);
            }
            return kq;
        }

        /** 
         * Trường hợp dãy tài nguyên được thể hiện bằng List<int>[] theo chiều ngang tác vụ
         * mỗi chỉ số trong List<int>[] là tài nguyên thực hiện tác vụ đó
         * Trong từng ô của List<int>[] có thứ tự thực hiện của các tác vụ đối với tài nguyên duy nhất
         * Độ rộng lớn nhất của lịch trình (chính là COST của lịch trình đó)
         */
        void buildScheduleIndividual_Ngang(List<int>[] svector_last_in)
        {
            // tạo mảng tài nguyên
            svector_last = svector_last_in;

            /* Tạo các nguyên lý predecessors lên trước:
             * đưa các công việc thực hiện phía trước, và 
             */
            for (int rindex = 0; rindex < rcount; rindex++)
            {
                // The caller's arrays are used directly, so this reorder changes them too. Tasks
                // with predecessors move to the end of their resource in ascending index order,
                // and tasks without keep their relative order in front.
                List<int> svector_kq = new List<int>();
                for (int j = 0; j < svector_last[rindex].Count; j++)
                {
                    int itask = svector_last[rindex][j];
                    // No null check here, unlike the timing pass below; readTasks always supplies
                    // a list.
                    if (data.tasks[itask].predecessors.Count > 0)
                    {
                        svector_kq.Add(itask);
                    }
                }
                // With fewer than two such tasks the order is left as given.
                if (svector_kq.Count < 2)
                {
                    continue;
                }

                int[] array = svector_kq.ToArray();
                Array.Sort(array);
                for (int j = 0; j < array.Length; j++)
                {
                    svector_last[rindex].Remove(array[j]);
                    svector_last[rindex].Add(array[j]);
                }
            }

            /* chia ngày bình đẳng */
            int tidx, previousTask;
            // The timing passes below are the same as in buildScheduleIndividual.
            for (int rindex = 0; rindex < rcount; rindex++)
            {
                for (int j = 0; j < svector_last[rindex].Count; j++)
                {
                    tidx = svector_last[rindex][j];
                    if (j == 0)
                    {
                        data.tasks[tidx].starttime = 0;
                        data.tasks[tidx].endtime = data.tasks[tidx].duration;
                    }
                    else
                    {
                        // Có thực hiện hay không?
                        previousTask = svector_last[rindex][j - 1];
                        data.tasks[tidx].starttime = data.tasks[previousTask].endtime + 1;
                        data.tasks[tidx].endtime = data.tasks[tidx].duration + data.tasks[tidx].starttime - 1;
                    }
                }
            }

            /* Tìm thời điểm bắt đầu thực hiện tác vựu peridencesors lớn nhất*/
            int ngaybatdau, ngaybatdaukhac;
            for (int i = 0; i < tcount; i++)
            {
                /* Kiểm tra có predessesors hay không, nếu có thì tính lại thời gian thực hiện */
                if (data.tasks[i].predecessors == null || data.tasks[i].predecessors.Count == 0)
                {
                    continue;
                }
                /* Tính ngày lớn nhất */
                ngaybatdau = data.tasks[data.tasks[i].predecessors[0]].endtime;
                for (int j = 1; j < data.tasks[i].predecessors.Count; j++)
                {
                    ngaybatdaukhac = data.tasks[data.tasks[i].predecessors[j]].endtime;
                    if (ngaybatdaukhac > ngaybatdau)
                        ngaybatdau = ngaybatdaukhac;
                }

                /* cập nhật lại ngày bắt đầu, ngày kết thúc nếu cần */
                if (ngaybatdau >= data.tasks[i].starttime)
                {
                    data.tasks[i].starttime = ngaybatdau + 1;
                    data.tasks[i].endtime = ngaybatdau + 1 + data.tasks[i].duration - 1;
                }
            }
            // kiểm tra với dãy trước thời gian hoàn thành dãy cuối cùng
            for (int rindex = 0; rindex < rcount; rindex++)
            {
                for (int j = 1; j < svector_last[rindex].Count; j++)
                {
                    tidx = svector_last[rindex][j];
                    previousTask = svector_last[rindex][j - 1];
                    if (data.tasks[tidx].starttime < data.tasks[previousTask].endtime + 1)
                    {
                        data.tasks[tidx].starttime = data.tasks[previousTask].endtime + 1;
                        data.tasks[tidx].endtime = data.tasks[tidx].duration + data.tasks[tidx].starttime - 1;
                    }
                }
            }
        }

        /* Lịch có day trống */
        public string CheckResourceHaveEmpty()
        {
            // Lists idle gaps per resource. "vitri" is the 1-based position of the task after the
            // gap, and the number is its idle days, e.g. previous end 5 and start 9 give 3.
            string s = "";
            for (int rindex = 0; rindex < svector_last.Length; rindex++)
            {
                // Empty resources are left out of the report.
                if (svector_last[rindex].Count == 0)
                    continue;
                int endtime = data.tasks[svector_last[rindex][0]].endtime;
                s += "\nR" + (rindex + 1);
                for (int j = 1; j < svector_last[rindex].Count; j++)
                {
                    if (endtime + 1 < data.tasks[svector_last[rindex][j]].starttime)
                    {
                        s += "\t vitri " + (j + 1) + " : " + ((data.tasks[svector_last[rindex][j]].starttime - endtime - 1));
                    }
                    endtime = data.tasks[svector_last[rindex][j]].endtime;
                }
            }
            return s;
        }

        /*
         * Lấy giá trị makespan qua dãy tác vụ
         * */
        public int getMakespanIndividual_Ngang(List<int>[] svector_last_in)
        {
            buildScheduleIndividual_Ngang(svector_last_in);

            // Tính endtime lớn nhất cho các resource task
            int i, tidx;
            double kq = 0;
            makespanResourceIndex = 0;
            for (i = 0; i < rcount; i++)
            {
                if (svector_last[i].Count == 0)
                    continue;
                tidx = svector_last[i][svector_last[i].Count - 1];
                if (kq == 0)
                    kq = data.tasks[tidx].endtime;
                else
                if (kq < data.tasks[tidx].endtime)
                {
                    kq = data.tasks[tidx].endtime;
                    makespanResourceIndex = i;
                }
            }
            // Stored 1-based, like in getMakespanIndividual.
            makespanResourceIndex++;
            return (int)kq;
        }

        /// <summary>
        /// cathe is stored as the best solution, but the schedule comes only from svector_last_in,
        /// so both must describe the same assignment.
        /// </summary>
        public void Check1Cathe_Ngang(List<int> cathe, List<int>[] svector_last_in)
        {
            makespan = getMakespanIndividual_Ngang(svector_last_in);
            makespanSolution = cathe;
            sScheduleResourceTasks = ScheduleResourceTasks();
        }

        /// <summary>
        /// Cuckoo search. Each epoch tries one global step from a random nest, then rebuilds the
        /// worst fraction pa and keeps improvements. It needs population, fitness and makespans
        /// from RandomInitPopulation, and fmain set.
        /// </summary>
        public void CSM()
        {
            lstdothi = new List<int>();
            int max_epoch = sothehe;

            List<int> bestnest = new List<int>();
            double alpha = 0.1; // size of steps 

            int j, tmp;
            int k, i = 0;

            //REPLACEMENT
            mp_current = get_best_nest(population);
            // lstdothi gets one entry per generation, max_epoch + 1 in all.
            lstdothi.Add(mp_current);
            fmain.writeOutput("\n\t1st makespan: " + makespan + "\t", false, false);
            // Evaluations overwrite the shared task times, so the best solution is rebuilt before
            // its schedule text is taken.
            getMakespanIndividual(makespanSolution);
            sScheduleResourceTasks = ScheduleResourceTasks();
            sMakespanChange = "";
            for (k = 0; k < max_epoch; k++)
            {
                //random select a nest other than bestnest.
                j = RandomBetween(0, (population.Length - 1));
                // j lies in 0..Length-2 because the bound is exclusive.
                List<int> newnest = get_1cuckoo_by_global(alpha,   population[j]);
                tmp = getMakespanIndividual(newnest);
                j = RandomBetween(0, population.Length - 1);
                // The candidate replaces a second random nest only when strictly shorter. That
                // nest is re-evaluated here rather than read from fitness.
                if (tmp < getMakespanIndividual(population[j]))
                {
                    population[j] = newnest;
                    fitness[j] = tmp;
                }

                //PROCESS 2
                List<int>[] nest = empty_nests_ThangDoKhoangCach(alpha, bestnest);

                // get_best_nest also writes accepted nests back into population and updates the
                // best.
                mp_current = get_best_nest(nest);
                lstdothi.Add(mp_current);
                if (bNewMakespan)
                {
                    getMakespanIndividual(makespanSolution);
                    sScheduleResourceTasks = ScheduleResourceTasks();
                    msg = "\t " + makespan + " - " + k.ToString("N0");
                    sMakespanChange += makespan + "@" + k.ToString("N0") + "\t";
                    fmain.writeOutput(msg, false, false);
                    i = 0;
                }
                i++;
            }

        }

        /// <summary>
        /// Scores each nest and keeps it in population when it is not worse than that slot's
        /// fitness. It replaces the overall best only when strictly better. newnest must have at
        /// least population.Length entries. Returns this generation's shortest makespan.
        /// </summary>
        private int get_best_nest(List<int>[] newnest)
        {
            int sorted_ndx;
            int mp_current = 10000000;
            bNewMakespan = false;
            for (sorted_ndx = 0; sorted_ndx < population.Length; sorted_ndx++)
            {
                int mp = getMakespanIndividual(newnest[sorted_ndx]);
                makespans[sorted_ndx] = mp;
                if (mp <= fitness[sorted_ndx])
                {
                    fitness[sorted_ndx] = mp;
                    population[sorted_ndx] = newnest[sorted_ndx];
                }
                if (mp < makespan)
                {
                    makespan = mp;
                    makespanSolution = newnest[sorted_ndx];
                    bNewMakespan = true;
                }

                if (mp < mp_current)
                    mp_current = mp;

            }
            return mp_current;
        }

        /*
         * Tìm một phương án mới từng phần tử trong cathe bằng cách tìm cá thể không tốt nhất
         * nest: Chuỗi lời giải trước, nest1 là chuỗi lời giải kết quả
         */
        private List<int>[] empty_nests(double alpha, List<int> bestnest)
        {
            List<int>[] kq;
            List<int> tmp;
            int[] tsortfitness = new int[fitness.Length];

            int numnest = population.Length; //#nest
            // Example: 20 nests and pa 0.25 give numd = 5 and nsolglobal = round(0.75) = 1. numd
            // must be at least 1, else the threshold index equals numnest and throws. At pa 0.25
            // that takes 3 nests, since Math.Round(0.5) is 0.
            int numd = (int)Math.Round(numnest * pa); //number of nests being discovered
            int nsolglobal = (int)Math.Round(numd * this.pa_global);

            Array.Copy(fitness, tsortfitness, (fitness.Length));
            Array.Sort(tsortfitness, delegate (int i1, int i2) { return i1.CompareTo(i2); });
            // The threshold is the numd-th largest fitness, and nests at or above it are rebuilt.
            // Ties can let more than numd qualify, but the count stops at numd.
            int tsortmin = tsortfitness[numnest - numd];

            // This is the population array itself, so rebuilt nests replace population entries
            // immediately.
            kq = this.population;
            int dem = 0;
            for (int i = 0; i < numnest; i++)
            {
                if (fitness[i] < tsortmin)
                    continue; // khong phai la phuong an xau
                // The first nsolglobal rebuilt nests take a global step; the rest take a local
                // step toward the best solution.
                if (dem < nsolglobal)
                    tmp = get_1cuckoo_by_global(alpha, population[i]);
                else
                    tmp = get_1cuckoo_by_local(alpha, population[i], makespanSolution, pa);
                dem++;
                kq[i] = tmp;
                if (dem >= numd)
                {
                    break;
                }
            }
            return kq;
        }

        /*
         * Tìm phương án
         */
        private List<int> get_1cuckoo_by_global(double alpha, List<int> base_nest)
        {
            List<double> newnest = new List<double>();
            double beta = 1.5;
            double sigma_u = 1.3293, sigma_v = 0.9064;
            int j;
            double sigma = Math.Pow(((sigma_u * Math.Sin((Math.PI * beta) / 2)) / (Math.Pow((sigma_v * beta * 2), ((beta - 1) / 2)))), (1 / beta));
            sigma = 0.6966;
            sigma_v = 1;
            //Lay mau tu phan phoi chuan
            double[] armpc = randn(tcount * 3);
            double[] local_u = new double[tcount];
            double[] local_v = new double[tcount];
            double[] local_rand3 = new double[tcount];
            // One normal draw of 3*tcount values is split into u, v and a scale factor per task.
            Array.Copy(armpc, local_u, tcount);
            Array.Copy(armpc, tcount, local_v, 0, tcount);
            Array.Copy(armpc, tcount * 2, local_rand3, 0, tcount);
            double[] step = new double[tcount];
            double[] stepsize = new double[tcount];
            double stepdx = 0;
            for (j = 0; j < tcount; j++)
            {
                local_u[j] = local_u[j] * sigma;
                local_v[j] = local_v[j] * sigma_v;
                // The step magnitude is |u/v|^(1/beta), signed like u. The new value is base +
                // alpha*step*r, then rounded and repaired. With alpha 0.1 and base 2, a scaled
                // step of 0.3 gives 2.3, which rounds back to 2.
                step[j] = Math.Pow((Math.Abs(local_u[j]) / (Math.Abs(local_v[j]))), (1 / beta));
                if (local_u[j]<0)
                    step[j] = -step[j];
                stepsize[j] = alpha * step[j] * (local_rand3[j]);
                // base_nest must have tcount entries.
                stepdx = base_nest[j] + stepsize[j];
                newnest.Add(stepdx);
            }
            List<int> kq = simplebound(newnest);
            return kq;
        }

        /*
         * Tìm phương án dựa trên kết quả tốt nhất hiện tại
         * current_nest - nest hiện tại
         * base_nest - phương án tối ưu hiện tại
         */
        private List<int> get_1cuckoo_by_local(double alpha, List<int> current_nest, List<int> base_nest, double pa)
        {
            List<double> armpc = new List<double>();
            Random rnd = new Random();
            double stepsize = rnd.NextDouble();// np.random.random()

            double randno = new Random().NextDouble();
            // discovered is 1 with probability pa; when it is 0 the result is current_nest after
            // repair.
            double discovered = (pa - randno) > 0 ? 1 : 0; // np.heaviside(truefalse, 0)

            for (int j = 0; j < data.tasks.Count; j++)
            {
                // Each task's resource moves by alpha*stepsize times its distance from the best
                // solution.
                double epsilon = current_nest[j] - base_nest[j];
                epsilon = alpha * discovered * epsilon * stepsize;
                epsilon = current_nest[j] + epsilon;
                armpc.Add(epsilon);
            }
            List<int> kq = simplebound(armpc);
            return kq;
        }

        /*
         * Tìm soto cách 
         * phương án dựa trên kết quả tốt nhất hiện tại
         * current_nest - nest hiện tại
         * base_nest - phương án tối ưu hiện tại
         */
        private List<int>[] get_cuckoos_by_global_Caitien(int soto, double alpha, List<int> base_nest)
        {
            List<int>[] kq = new List<int>[0];

            double beta = 1.5;
            double sigma_u = 1.3293, sigma_v = 0.9064;
            int j;
            double sigma = Math.Pow(((sigma_u * Math.Sin((Math.PI * beta) / 2)) / (Math.Pow((sigma_v * beta * 2), ((beta - 1) / 2)))), (1 / beta));
            sigma = 0.6966;
            sigma_v = 1;
            double[] local_u = new double[tcount];
            double[] local_v = new double[tcount];
            double[] local_rand3 = new double[tcount];
            double[] step = new double[tcount];
            double[] stepsize = new double[tcount];
            double stepdx = 0;

            // Builds soto nests around the same base. The scratch arrays are overwritten each
            // round, so nothing carries over.
            for (int ijk = 0; ijk < soto; ijk++)
            {
                //Lay mau tu phan phoi chuan
                double[] armpc = randn(tcount * 3);
                Array.Copy(armpc, local_u, tcount);
                Array.Copy(armpc, tcount, local_v, 0, tcount);
                Array.Copy(armpc, tcount * 2, local_rand3, 0, tcount);
                List<double> newnestdx = new List<double>();
                for (j = 0; j < tcount; j++)
                {
                    local_u[j] = local_u[j] * sigma;
                    local_v[j] = local_v[j] * sigma_v;
                    step[j] = Math.Pow((Math.Abs(local_u[j]) / (Math.Abs(local_v[j]))), (1 / beta));
                    if (local_u[j] < 0)
                        step[j] = -step[j];
                    stepsize[j] = alpha * step[j] * (local_rand3[j]);
                    stepdx = base_nest[j] + stepsize[j];
                    newnestdx.Add(stepdx);
                }
                List<int> kq1 = simplebound(newnestdx);
                // Array.Resize copies into a new array one slot larger on each pass.
                Array.Resize(ref kq, kq.Length + 1);
                kq[kq.Length - 1] = kq1;
            }
            return kq;
        }


        /*
         * Tìm một phương án mới từng phần tử trong cathe bằng cách tìm cá thể không tốt nhất
         * nest: Chuỗi lời giải trước, nest1 là chuỗi lời giải kết quả
         */
        private List<int>[] empty_nests_ThangDoKhoangCach_Caitien(double L)
        {
            List<int>[] kq;
            List<int> tmp;
            int[] tsortfitness = new int[fitness.Length];

            int numnest = population.Length; //#nest
            int numd = (int)Math.Round(numnest * pa); //number of nests being discovered
            int nsolglobal = (int)Math.Round(numd * this.pa_global);

            Array.Copy(fitness, tsortfitness, (fitness.Length));
            Array.Sort(tsortfitness, delegate (int i1, int i2) { return i1.CompareTo(i2); });
            int tsortmin = tsortfitness[numnest - numd];

            // A shallow copy of the array: population is unchanged until Dynamic_get_best_nest
            // accepts a nest, though the lists are shared.
            kq = (List<int>[])this.population.Clone();
            int dem = 0;
            for (int i = 0; i < numnest; i++)
            {
                if (fitness[i] < tsortmin)
                    continue; // khong phai la phuong an xau

                // j and k must differ from i and from each other, so this needs at least 3 nests
                // or the loops never end.
                int j, k;
                do
                {
                    j = random.Next(0, population.Length);
                } while (j == i);
                do
                {
                    k = random.Next(0, population.Length);
                } while ((k == i) || (k == j));
                // L is used as the scale factor alpha.
                tmp = get_1cuckoo_by_local_ThangDoKhoangCach(L, population[i], population[j], population[k]);

                dem++;
                kq[i] = tmp;
                if (dem >= numd)
                {
                    break;
                }
            }
            return kq;
        }

        // Hàm tính độ chênh lệch giữa tài nguyên thực hiện tác vụ giữa 2 phương án
        List<double> ThangDoKhoangCach_Tru2PhuongAn(List<int> nest1, List<int> nest2)
        {
            // Each task's eligible list is spread over 0..100, with position p at p*100/(n-1), so
            // three resources sit at 0, 50 and 100. The result is the absolute distance of the two
            // nests on that scale. Single-resource tasks give 0. A resource outside the list has
            // position -1, e.g. -50.
            List<double> kq = new List<double>();
            double tmp;// biến tạm tính theo %

            for (int tidx = 0; tidx < nest1.Count; tidx++)
            {
                if (data.tasks[tidx].resources.Count == 1)
                {
                    kq.Add(0);
                    continue;
                }
                tmp = 0;
                // tính độ chênh lệch tương đối so với chiều cao lớn nhất là 100
                if (data.tasks[tidx].resources.Count > 1)
                    tmp = 100d / (data.tasks[tidx].resources.Count - 1);

                int tr1 = data.tasks[tidx].resources.IndexOf(nest1[tidx]);
                int tr2 = data.tasks[tidx].resources.IndexOf(nest2[tidx]);
                kq.Add(Math.Abs((tmp * tr1) - (tmp * tr2)));
            }
            return kq;
        }

        // Hàm thay đổi tài nguyên thực hiện tác vụ để thay đổi độ chênh lệch giữa 2 phương án
        List<int> ThangDoKhoangCach_TaoMoi(List<int> nest1, List<double> dochenh, double alpha)
        {
            // Copies first so the caller's nest is not changed.
            nest1 = new List<int>(nest1);
            double tmp2, tmp;// biến tạm tính theo %
            for (int tidx = 0; tidx < nest1.Count; tidx++)
            {
                if (data.tasks[tidx].resources.Count == 1)
                {
                    continue;
                }
                tmp = 0;
                // alpha 0 (not discovered) keeps every resource.
                if (alpha == 0)
                    continue;
                // tính độ chênh lệch tương đối so với chiều cao lớn nhất là 100
                if (data.tasks[tidx].resources.Count > 1)
                    tmp = 100d / (data.tasks[tidx].resources.Count - 1);

                int tr = data.tasks[tidx].resources.IndexOf(nest1[tidx]);
                tmp2 = tmp * tr + dochenh[tidx]; // nếu tr=0 thì tmp2=tmp
                tmp2 *= alpha;

                // Example with three resources (step 50), position 2, distance 50 and alpha 0.1:
                // (100 + 50) * 0.1 = 15, 15 / 50 = 0.3, so index 0. With alpha at most 0.5 the
                // index stays within 0..n-1; the callers here pass at most 0.1.
                int idx = (int)Math.Round(tmp2 / tmp);
                nest1[tidx] = data.tasks[tidx].resources[idx];
            }
            return nest1;
        }

        // Hàm thay đổi tài nguyên thực hiện tác vụ dựa vào độ chênh lệch giữa 2 phương án (base_nest1,base_nest2)
        // để thay đổi độ chênh lệch giữa current_nest với: base_nest1 và base_nest2
        private List<int> get_1cuckoo_by_local_ThangDoKhoangCach(double alpha, List<int> current_nest, List<int> base_nest1, List<int> base_nest2)
        {
            // base_nest1 và base_nest2 là 2 phương án được chọn ngẫu nhiên theo chiều giảm dần: CAO --> THẤP
            // current_nest là cá thể đang xem xét

            List<int> kq;
            // The distance between the two bases drives the step.
            List<double> dochenh = ThangDoKhoangCach_Tru2PhuongAn(base_nest1, base_nest2);

            double stepsize = random.NextDouble();// np.random.random()

            double randno = random.NextDouble();
            // discovered is 1 with probability pa; otherwise the step factor is 0 and the nest
            // comes back unchanged.
            double discovered = (pa - randno) > 0 ? 1 : 0; // np.heaviside(truefalse, 0)
            kq = ThangDoKhoangCach_TaoMoi(current_nest, dochenh, alpha * discovered * stepsize);
            return kq;
        }

        /*
         * Tìm một phương án mới từng phần tử trong cathe bằng cách tìm cá thể không tốt nhất
         * nest: Chuỗi lời giải trước, nest1 là chuỗi lời giải kết quả
         */
        private List<int>[] empty_nests_ThangDoKhoangCach(double L, List<int> bestnest)
        {
            List<int>[] kq;
            List<int> tmp;
            int[] tsortfitness = new int[fitness.Length];

            int numnest = population.Length; //#nest
            int numd = (int)Math.Round(numnest * pa); //number of nests being discovered
            int nsolglobal = (int)Math.Round(numd * this.pa_global);

            Array.Copy(fitness, tsortfitness, (fitness.Length));
            Array.Sort(tsortfitness, delegate (int i1, int i2) { return i1.CompareTo(i2); });
            int tsortmin = tsortfitness[numnest - numd];

            // A shallow copy: population changes only when get_best_nest accepts a nest.
            kq = (List<int>[])this.population.Clone();
            int dem = 0;
            for (int i = 0, j = -1; i < numnest; i++)
            {
                if (fitness[i] < tsortmin)
                    continue; // khong phai la phuong an xau
                if (dem < nsolglobal)
                    tmp = get_1cuckoo_by_global(L, population[i]);
                else
                {
                    // The partner index lies in 0..Length-2 and may equal i. The second base is
                    // the best solution.
                    j = RandomBetween(0, (population.Length - 1));
                    tmp = get_1cuckoo_by_local_ThangDoKhoangCach(L, population[i], population[j], makespanSolution);
                }
                dem++;
                kq[i] = tmp;
                if (dem >= numd)
                {
                    break;
                }
            }
            return kq;
        }

        // Chuyen doi co so, value = gia tri, from= tu co so, to = chuyen sang co so
        private string ConvertBase2Base(string value, int from, int to)
        {
            string kq = "";
            int sodu = 0, thuong = 0;
            string[] s = "0,1,2,3,4,5,6,7,8,9,A,B,C,D,E,F,G,H,I,K,L,M,N,Q,R,S,T,U,V,W,X,Y,Z,a,b,c,d,e,f,g,h,i,k,l,m,n".Split(',');
            if (from == 10)
            {
                do
                {
                    thuong = from / to;
                    sodu = from % to;
                    kq = s[thuong].ToString();
                    from = from - thuong * to;
                }
                while (from > 0);
                if (sodu > 0)
                    kq += s[sodu].ToString();
            }
            return kq;
        }

        /* So sanh 2 phương án lịch trình trả về độ chênh lệch giữa 2 phương án */
        List<double> ThangDoBase_Tru2PhuongAn(List<int> nest1, List<int> nest2)
        {
            List<double> kq = new List<double>();
            double tmp;// biến tạm tính theo %

            for (int tidx = 0; tidx < nest1.Count; tidx++)
            {
                if (data.tasks[tidx].resources.Count == 1)
                {
                    kq.Add(0);
                    continue;
                }
                tmp = 0;
                // tính độ chênh lệch tương đối so với chiều cao lớn nhất là 100
                if (data.tasks[tidx].resources.Count > 1)
                    tmp = 100d / (data.tasks[tidx].resources.Count - 1);

                int tr1 = data.tasks[tidx].resources.IndexOf(nest1[tidx]);
                int tr2 = data.tasks[tidx].resources.IndexOf(nest2[tidx]);
                kq.Add(Math.Abs((tmp * tr1) - (tmp * tr2)));
            }
            return kq;
        }

        // Hàm thay đổi tài nguyên thực hiện tác vụ để thay đổi độ chênh lệch giữa 2 phương án
        List<int> ThangDoBase_TaoMoi(List<int> nest1, List<double> dochenh, double alpha)
        {
            // Unlike ThangDoKhoangCach_TaoMoi, this edits nest1 in place, so a population list
            // passed in changes directly. There is no alpha-zero shortcut: alpha 0 sends every
            // multi-resource task to its first eligible resource.
            double tmp2, tmp;// biến tạm tính theo %
            for (int tidx = 0; tidx < nest1.Count; tidx++)
            {
                if (data.tasks[tidx].resources.Count == 1)
                {
                    continue;
                }
                tmp = 0;
                // tính độ chênh lệch tương đối so với chiều cao lớn nhất là 100
                if (data.tasks[tidx].resources.Count > 1)
                    tmp = 100d / (data.tasks[tidx].resources.Count - 1);

                int tr = data.tasks[tidx].resources.IndexOf(nest1[tidx]);
                tmp2 = tmp * tr + dochenh[tidx]; // nếu tr=0 thì tmp2=tmp
                tmp2 *= alpha;

                int idx = (int)Math.Round(tmp2 / tmp);
                nest1[tidx] = data.tasks[tidx].resources[idx];
            }
            return nest1;
        }

        // Hàm thay đổi tài nguyên thực hiện tác vụ dựa vào độ chênh lệch giữa 2 phương án (base_nest1,base_nest2)
        // để thay đổi độ chênh lệch giữa current_nest với: base_nest1 và base_nest2
        private List<int> get_1cuckoo_by_local_ThangDoBase(double L, List<int> current_nest, List<int> base_nest1, List<int> base_nest2)
        {
            // base_nest1 và base_nest2 là 2 phương án được chọn ngẫu nhiên theo chiều giảm dần: CAO --> THẤP
            // current_nest là cá thể đang xem xét

            List<int> kq;

            List<double> dochenh = ThangDoBase_Tru2PhuongAn(base_nest1, base_nest2);

            Random rnd = new Random();
            double stepsize = rnd.NextDouble();// np.random.random()

            // No discovery gate: every call moves the nest, scaled by L and a uniform draw.
            double tangdo = 1;
            kq = ThangDoBase_TaoMoi(current_nest, dochenh, L * tangdo * stepsize);
            return kq;
        }



        /*
        * Tìm một phương án mới từng phần tử trong cathe bằng cách tìm cá thể không tốt nhất
        * nest: Chuỗi lời giải trước, nest1 là chuỗi lời giải kết quả
        */
        private List<int>[] empty_nests_ThangDoBase(double L, List<int> bestnest)
        {
            List<int>[] kq;
            List<int> tmp;
            int[] tsortfitness = new int[fitness.Length];

            int numnest = population.Length; //#nest
            int numd = (int)Math.Round(numnest * pa); //number of nests being discovered
            int nsolglobal = (int)Math.Round(numd * this.pa_global);

            Array.Copy(fitness, tsortfitness, (fitness.Length));
            Array.Sort(tsortfitness, delegate (int i1, int i2) { return i1.CompareTo(i2); });
            int tsortmin = tsortfitness[numnest - numd];

            // This is the population array itself, so rebuilt nests replace entries immediately.
            kq = this.population;
            int dem = 0;
            for (int i = 0, j = -1; i < numnest; i++)
            {
                if (fitness[i] < tsortmin)
                    continue; // khong phai la phuong an xau

                if (dem < nsolglobal)
                    tmp = get_1cuckoo_by_global(L, population[i]);
                else
                {
                    j = RandomBetween(0, (population.Length - 1));
                    tmp = get_1cuckoo_by_local_ThangDoBase(L, population[i], population[j], makespanSolution);
                }

                dem++;
                kq[i] = tmp;
                if (dem >= numd)
                {
                    break;
                }
            }
            return kq;
        }


        /* Tìm vị trí khoảng trống đầu tiên trong dãy tác vụ của tài nguyên */
        int New_CheckEmptyInterval(List<int> tainguyen, int ifrom = 1)
        {
            // Returns the position of the first task that starts after an idle gap, e.g. previous
            // end 5 and start 9. With ifrom 0, a first task starting after day 0 gives 0 when no
            // later gap exists. -1 means no gap or no tasks.
            int max = -1;
            if (tainguyen.Count == 0)
                return -1;
            int idx = tainguyen[0];
            int min = data.tasks[idx].starttime;
            if (min > 0 && ifrom == 0)
                max = 0;

            int i = 1;
            int endtime = data.tasks[idx].endtime;
            for (; i < tainguyen.Count; i++)
            {
                idx = tainguyen[i];
                min = data.tasks[idx].starttime;
                if (endtime + 1 < min)
                {
                    max = i;
                    break;
                }
                endtime = data.tasks[idx].endtime;
            }
            return max;
        }

        /* Thay thế tác vụ vào tài nguyên cách nó 1 đoạn bằng khoảng cách thực hiện tác vụ đó: FIND AND MOVE */
        public void New_FindAndMove(int iFromResourceIdx=-1)
        {
            // A schedule must be built first; otherwise nothing happens.
            if (svector_last == null)
                return;
            // Defaults to the resource that sets the makespan, or 0 when none was recorded.
            if (iFromResourceIdx == -1)
                iFromResourceIdx = makespanResourceIndex - 1;
            if (iFromResourceIdx == -1)
                iFromResourceIdx = 0;
            if (svector_last[iFromResourceIdx].Count == 0)
                return;
            // Aliases the best solution, so the changes below edit it in place.
            List<int> kqsolution = makespanSolution;
            int[] rep_mp = new int[rcount];
            int j, endtime;
            int iniEmptyLoc = -1;
            buildScheduleIndividual(kqsolution);
            getMakespanIndividual(kqsolution);


            /*Tinh Makespan cho moi hang dơi với plan này*/
            for (j = 0; j < rcount; j++)
            {
                if (svector_last[j].Count == 0)
                    continue;
                // rep_mp[r] is the finish day of resource r. Empty resources stay at 0 and so look
                // the least loaded.
                endtime = svector_last[j][svector_last[j].Count - 1];
                rep_mp[j] = data.tasks[endtime].endtime;
            }
            // The gap case is tried first; with no gap, a task from the front of the resource
            // moves instead.
            iniEmptyLoc = New_CheckEmptyInterval(svector_last[iFromResourceIdx]);
            /*FIND AND MOVE*/
            while (true)
            {
                // The loop runs at most twice. The no-gap branch always ends it, and the gap
                // branch either ends it or falls into that branch.
                int idx = 0;
                if (iniEmptyLoc == -1)
                {
                    int iTask, min;
                    do
                    {
                        if(svector_last[iFromResourceIdx].Count==0)
                            return;

                        iTask = svector_last[iFromResourceIdx][idx++];
                        min = 1000000;
                        // The target is the other eligible resource with the earliest finish.
                        for (j = 0; j < data.tasks[iTask].resources.Count; j++)
                        {
                            if (data.tasks[iTask].resources[j] == iFromResourceIdx)
                                continue;
                            if (min > (rep_mp[data.tasks[iTask].resources[j]]))
                            {
                                min = (rep_mp[data.tasks[iTask].resources[j]]);
                                iniEmptyLoc = data.tasks[iTask].resources[j];
                            }
                        }
                    } while (iniEmptyLoc == -1 && idx < svector_last[iFromResourceIdx].Count);
                    if (iniEmptyLoc > -1)
                    {
                        // The moved task goes to the head of the target sequence.
                        svector_last[iniEmptyLoc].Insert(0, iTask);
                        svector_last[iFromResourceIdx].RemoveAt(0);
                        kqsolution[iTask] = iniEmptyLoc;
                    }
                    break;
                }

                // With a gap, the latest-finishing predecessor of the task after it is what delays
                // that task, so the predecessor is moved instead.
                int maxendtimepre = 0;
                int iTask2;
                int itaskPre=-1;
                int itaskCur = svector_last[iFromResourceIdx][iniEmptyLoc];

                /* Lay được tài nguyên mà preecessor có endtime lớn nhất trong tác vụ hiện tại*/
                for (j = 0; j < data.tasks[itaskCur].predecessors.Count; j++)
                {
                    iTask2 = data.tasks[itaskCur].predecessors[j];
                    if(maxendtimepre<data.tasks[iTask2].endtime)
                    {
                        maxendtimepre = data.tasks[iTask2].endtime;
                        itaskPre = iTask2;
                    }
                }

                // thử với 1 tác vụ peridecessor khác
                if (data.tasks[itaskPre].resources.Count <= 1)
                {
                    break;
                }
                int min2 = 1000000;
                int iniEmptyLocMin = -1;
                // The target must differ from both the source resource and the predecessor's
                // current resource.
                for (j = 0; j < data.tasks[itaskPre].resources.Count; j++)
                {
                    if (data.tasks[itaskPre].resources[j] == iFromResourceIdx)
                        continue;
                    if (data.tasks[itaskPre].resources[j] == kqsolution[itaskPre])
                        continue;
                    if (min2 > (rep_mp[data.tasks[itaskPre].resources[j]]))
                    {
                        min2 = (rep_mp[data.tasks[itaskPre].resources[j]]);
                        iniEmptyLocMin = data.tasks[itaskPre].resources[j];
                    }
                }
                if (iniEmptyLocMin > -1)
                {
                    svector_last[iniEmptyLocMin].Insert(0, itaskPre);
                    svector_last[iFromResourceIdx].RemoveAt(iniEmptyLoc);
                    kqsolution[itaskPre] = iniEmptyLocMin;
                    break;
                }
                iniEmptyLoc = -1;
            }
            // Check1Cathe rebuilds svector_last from kqsolution, so only the resource reassignment
            // survives; the list edits above serve the search only.
            Check1Cathe(kqsolution);
        }

        /// <summary>
        /// Moves one task off the given resource (by default the makespan one) to another eligible
        /// resource. It scans from the front when bLeft, otherwise from the back, and skips
        /// single-resource tasks. svector_last must be built.
        /// </summary>
        public void New_MoveTask(bool bLeft = true, int iFromResourceIdx = -1)
        {
            List<int> kqsolution = makespanSolution;
            int[] rep_mp = new int[rcount];
            int j, endtime;
            int iniEmptyLoc = -1;

            // Kiem tra neu tai nguyên bằng -1 thì thử với tài nguyên quyết định GanttLine 
            if (iFromResourceIdx == -1)
                iFromResourceIdx = makespanResourceIndex - 1;

            /*Tinh Makespan cho moi hang dơi với plan này*/
            for (j = 0; j < rcount; j++)
            {
                if (svector_last[j].Count == 0)
                    continue;
                endtime = svector_last[j][svector_last[j].Count - 1];
                rep_mp[j] = data.tasks[endtime].endtime;
            }

            {
                bool bFind = false;
                iniEmptyLoc = svector_last[iFromResourceIdx].Count - 1;
                int nhay = iniEmptyLoc;
                if (bLeft)
                    nhay = 0;
                int iTask;
                do
                {
                    // Stops when the scan runs past either end.
                    if (nhay == -1 || nhay == svector_last[iFromResourceIdx].Count)
                        break;
                    iTask = svector_last[iFromResourceIdx][nhay];
                    /* Nếu tài nguyên duy nhất thì tìm task mới;*/
                    if (data.tasks[iTask].resources.Count == 1)
                    {
                        if (bLeft)
                            nhay++;
                        else
                            nhay--;

                    }
                    else
                    {
                        iniEmptyLoc = -1;
                        for (j = 0; j < data.tasks[iTask].resources.Count; j++)
                        {
                            int min = 100000;
                            if (data.tasks[iTask].resources[j] == iFromResourceIdx)
                                continue;
                            if (min > (rep_mp[data.tasks[iTask].resources[j]]))
                            {
                                min = (rep_mp[data.tasks[iTask].resources[j]]);
                                iniEmptyLoc = data.tasks[iTask].resources[j];
                            }
                        }
                        if (iniEmptyLoc > -1)
                        {
                            // The task is appended at the end of its new resource, and
                            // makespanSolution is edited in place.
                            svector_last[iniEmptyLoc].Add(iTask);
                            svector_last[iFromResourceIdx].Remove(iTask);
                            makespanSolution[iTask] = iniEmptyLoc;
                            bFind = true;
                        }
                        else
                        {
                            if (bLeft)
                                nhay++;
                            else
                                nhay--;
                        }
                    }
                } while (!bFind);
            }

            // Rescheduled from svector_last as edited, keeping the order set here.
            Check1Cathe_Ngang(makespanSolution, svector_last);
        }

        /* Hàm tìm công việc có mã tài nguyên thực hiện lớn nhất, chuyển Task có resoureId = 1 gần sát phần ngày thực hiện */
        public void New_Rotate(int iFromResourceIdx = -1)
        {
            if (iFromResourceIdx == -1)
                iFromResourceIdx = makespanResourceIndex - 1;
            if (svector_last[iFromResourceIdx].Count == 0)
                return;
            if (data.tasks[svector_last[iFromResourceIdx].Count - 1].predecessors.Count > 0)
                return;

            // Tasks without predecessors move to the front of the resource, then the schedule is
            // rebuilt from the edited order.
            for (int j = svector_last[iFromResourceIdx].Count - 1; j >= 0; j--)
            {
                int itask = svector_last[iFromResourceIdx][j];
                if (data.tasks[itask].predecessors.Count == 0)
                {
                    svector_last[iFromResourceIdx].Remove(itask);
                    svector_last[iFromResourceIdx].Insert(0, itask);
                }
            }
            
            Check1Cathe_Ngang(makespanSolution, svector_last);
        }

        /// <summary>
        /// Picks the eligible resource with the least accumulated load in rmp; ties keep the
        /// earlier one in the list. Eligible [2, 5] with loads 7 and 4 gives 5.
        /// </summary>
        private int New_PhanLoaiUuTien_TimTaiNguyen(int tid, int[] rmp)
        {
            int min;
            int kq;
            int t = 0;
            kq = data.tasks[tid].resources[t];
            if (data.tasks[tid].resources.Count == 1)
            {
                return kq;
            }
            min = rmp[kq];
            int RsId = kq;
            for (int i = 1; i < data.tasks[tid].resources.Count; i++)
            {
                kq = data.tasks[tid].resources[i];
                if (min > rmp[kq])
                {
                    min = rmp[kq];
                    RsId = kq;
                }
            }
            return RsId;
        }

        /* Phân loại theo bài cũ */
        public void New_PhanLoaiUuTien()
        {
            /* Yếu tố trước phải luôn nằm trước - chỉ kiểm tra lần 1, nếu không đúng thì đặt vào đó luôn vào Load sol */
            int tid, RsId;
            // Id lists are ";"-delimited with a leading ";", so a search for ";12;" cannot match
            // inside ";112;".
            string str = ";", str_pre = ";";
            for (int tidx = 0; tidx < tcount; tidx++)
            {
                if (data.tasks[tidx].predecessors.Count > 0)
                    str_pre = str_pre + tidx + ";";
                // str collects every task that is some predecessor, moved to the end each time it
                // is seen again. str_pre collects tasks that have predecessors.
                for (int i = 0; i < data.tasks[tidx].predecessors.Count; i++)
                {
                    str = str.Replace(";" + data.tasks[tidx].predecessors[i] + ";", ";");
                    str = str + data.tasks[tidx].predecessors[i] + ";";
                }
            }
            string[] results = str.Split(';');
            string str_loai = "";
            // Repeats for predecessors of predecessors until a round adds none; "".Split(';')
            // yields one element, which ends the loop. The predecessor graph must be acyclic or
            // this never ends.
            while (results.Length > 1)
            {
                for (int t = 1; t < results.Length; t++)
                {
                    if (results[t].Trim() == "")
                        continue;
                    tid = int.Parse(results[t]);
                    if (data.tasks[tid].predecessors.Count == 0)
                        continue;
                    str = str.Replace(";" + tid + ";", ";");
                    str_pre = str_pre.Replace(";" + tid + ";", ";");
                    str_pre = str_pre + tid + ";";
                    for (int i = 0; i < data.tasks[tid].predecessors.Count; i++)
                    {
                        string strpretid = data.tasks[tid].predecessors[i] + "";
                        str = str.Replace(";" + strpretid + ";", ";");
                        str = str + strpretid + ";";
                        str_loai = str_loai + strpretid + ";";
                    }
                }
                results = str_loai.Split(';');
                str_loai = "";
            }

            /* Phần dưới không kiểm tra tác vụ trước tác vụ đó luôn nằm trước khi cho vào trong dãy */
            string str_left = "";
            str_loai = str + str_pre;
            // str_left holds tasks that neither have predecessors nor are one.
            for (int i = 0; i < tcount; i++)
            {
                if (str_loai.IndexOf(";" + i + ";", 0) < 0)
                    str_left = str_left + i + ";";
            }
            List<int>[] dimtp = new List<int>[rcount];
            for (int i = 0; i < rcount; i++)
                dimtp[i] = new List<int>();
            int[] rnmp = new int[rcount];
            // Assignment order: predecessors, then independent tasks, then dependent tasks.
            results = (str + ";" + str_left + ";" + str_pre).Split(';');

            /* Tách theo chiều ngang tài nguyên 1 rồi mới đến tài nguyên 2 (mỗi loại) */
            for (int t = 0; t < results.Length; t++)
            {
                if (results[t].Trim() == "")
                    continue;
                tid = int.Parse(results[t]);
                // Greedy: each task goes to its least-loaded eligible resource, whose load then
                // grows by the task's duration.
                RsId = New_PhanLoaiUuTien_TimTaiNguyen(tid, rnmp);
                dimtp[RsId].Add(tid);
                rnmp[RsId] += data.tasks[tid].duration;
            }
            List<int> dilong = new List<int>();
            // Rebuilds the task-to-resource list from the sequences. A task listed under several
            // resources takes the lowest index.
            for (int i = 0; i < tcount; i++)
            {
                for (int j = 0; j < rcount; j++)
                    if (dimtp[j].Contains(i))
                    {
                        dilong.Add(j);
                        break;
                    }
            }
            Check1Cathe_Ngang(dilong, dimtp);
        }

        /* Hàm phân loại ưu tiên: Kiểm tra tác vụ - nếu task không có FS (Finish - to - Start) thì xếp lên đầu - xếp lại tăng tiến */
        public void New_XulyUutien()
        {
            // On each resource, tasks without predecessors go first, then the rest, each group in
            // ascending task index. The schedule is then rebuilt.
            for (int j = 0; j < svector_last.Length; j++)
            {
                /* Tách thành 2 mảng, 1 mảng chứa các task phần tử trong mảng predecessors, 1 mảng chứa các task còn lại */
                List<int> tmp = new List<int>();
                List<int> first = new List<int>();
                for (int i = 0; i < svector_last[j].Count; i++)
                {
                    int iTask = svector_last[j][i];
                    if (data.tasks[iTask].predecessors.Count == 0)
                        first.Add(iTask);
                    else
                        tmp.Add(iTask);
                }
                tmp.Sort();
                first.Sort();
                svector_last[j] = first.Concat(tmp).ToList();
            }
            Check1Cathe_Ngang(makespanSolution, svector_last);
        }

        /// <summary>
        /// Shortens a task by the resource's skill margin m over the requirement, using lech[m-1].
        /// Duration 10 with margin 2 gives 10 - (int)(10 * 0.2) = 8. The cut truncates, so duration
        /// 7 at 0.15 loses 1. Margins above 9 run past the table.
        /// </summary>
        private int Dynamic_ThoigianThuchien(int tidx, int ridx)
        {
            int duration = data.tasks[tidx].duration;
            int lvskill = 0;
            if (data.resources[ridx].skills.Count == 1)
            {
                lvskill = data.resources[ridx].skills[0].level - data.tasks[tidx].requiredSkill.level;
                if (lvskill>0)
                {
                    duration -= (int)(duration * (lech[lvskill-1]));
                }
                return duration;
            }
            int idxskill;
            for (idxskill = 0; idxskill < data.resources[ridx].skills.Count; idxskill++)
            {
                if (data.resources[ridx].skills[idxskill].type == data.tasks[tidx].requiredSkill.type)
                    break;
            }
            // A resource without the required skill type falls back to its first skill.
            if (idxskill == data.resources[ridx].skills.Count)
                idxskill = 0;
            lvskill = data.resources[ridx].skills[idxskill].level - data.tasks[tidx].requiredSkill.level;

            if (lvskill > 0)
            {
                duration -= (int)(duration * (lech[lvskill-1]));
            }
            return duration;

            /* dựa vào tài nguyên thực hiện xem có giảm thời gian hay không
             * nếu có thì tùy cấp độ mà giảm
             * nếu không thì OK
             * 0.15		0.2		0.25		0.3		0.35		0.4		0.5		0.55 0.6
             * Return duration sau khi đã giảm do vượt cấp
             */
        }

        /*
         * Dãy tài nguyên được thể hiện qua mảng nguyên
         * bên trong mỗi dãy tài nguyên lưu dãy tác vụ thực hiện của tài nguyên đó
         * vector là mặc định 1 2 3...tcount
         * các tác vụ mặc định đều có endtime và starttime (0)
         * Thể hiện dãy tài nguyên
         * */
        private void Dynamic_buildScheduleIndividual(List<int> cathe )
        {
            // tạo mảng tài nguyên:
            svector_last = new List<int>[rcount];
            for (int i = 0; i < rcount; i++)
            {
                svector_last[i] = new List<int>();
            }

            for (int i = 0; i < rcount; i++)
            {
                for (int j = 0; j < tcount; j++)
                {
                    if (cathe[j] == i)
                    {
                        svector_last[i].Add(j);
                    }
                }
            }

            int tidx, previousTask;
            for (int rindex = 0; rindex < rcount; rindex++)
            {
                for (int j = 0; j < svector_last[rindex].Count; j++)
                {
                    tidx = svector_last[rindex][j];
                    // resourceId is recorded here because the predecessor pass below recomputes
                    // durations per resource.
                    data.tasks[tidx].resourceId = rindex;
                    if (j == 0)
                    {
                        data.tasks[tidx].starttime = 0;
                        data.tasks[tidx].endtime = Dynamic_ThoigianThuchien(tidx,rindex);
                    }
                    else
                    {
                        // Có thực hiện hay không?
                        previousTask = svector_last[rindex][j - 1];
                        data.tasks[tidx].starttime = data.tasks[previousTask].endtime + 1;
                        data.tasks[tidx].endtime = Dynamic_ThoigianThuchien(tidx, rindex) + data.tasks[tidx].starttime - 1;
                    }
                }
            }

            int ngaybatdau, ngaybatdaukhac;
            for (int i = 0; i < tcount; i++)
            {
                /* Kiểm tra có predessesors hay không, nếu có thì tính lại thời gian thực hiện */
                if (data.tasks[i].predecessors == null || data.tasks[i].predecessors.Count == 0)
                {
                    continue;
                }
                /* Tính ngày lớn nhất */
                ngaybatdau = data.tasks[data.tasks[i].predecessors[0]].endtime;
                for (int j = 1; j < data.tasks[i].predecessors.Count; j++)
                {
                    ngaybatdaukhac = data.tasks[data.tasks[i].predecessors[j]].endtime;
                    if (ngaybatdaukhac > ngaybatdau)
                        ngaybatdau = ngaybatdaukhac;
                }

                /* cập nhật lại ngày bắt đầu, ngày kết thúc nếu cần */
                if (ngaybatdau >= data.tasks[i].starttime)
                {
                    data.tasks[i].starttime = ngaybatdau + 1;
                    data.tasks[i].endtime = ngaybatdau + 1 + Dynamic_ThoigianThuchien(i,data.tasks[i].resourceId) - 1;
                }
            }
            // kiểm tra với dãy trước thời gian hoàn thành dãy cuối cùng
            for (int rindex = 0; rindex < rcount; rindex++)
            {
                for (int j = 1; j < svector_last[rindex].Count; j++)
                {
                    tidx = svector_last[rindex][j];
                    previousTask = svector_last[rindex][j - 1];
                    if (data.tasks[tidx].starttime < data.tasks[previousTask].endtime + 1)
                    {
                        data.tasks[tidx].starttime = data.tasks[previousTask].endtime + 1;
                        data.tasks[tidx].endtime = Dynamic_ThoigianThuchien(tidx, rindex) + data.tasks[tidx].starttime - 1;
                    }
                }
            }
        }


        /// <summary>
        /// Same as getMakespanIndividual, but durations depend on the assigned resource's skill
        /// level.
        /// </summary>
        public int Dynamic_getMakespanIndividual(List<int> cathe)
        {
            Dynamic_buildScheduleIndividual(cathe);
            // Tính endtime lớn nhất cho các resource task
            int i, tidx;
            double kq = 0;
            makespanResourceIndex = 0;
            for (i = 0; i < rcount; i++)
            {
                if (svector_last[i].Count == 0)
                    continue;
                tidx = svector_last[i][svector_last[i].Count - 1];
                if (kq == 0)
                    kq = data.tasks[tidx].endtime;
                else
                if (kq < data.tasks[tidx].endtime)
                {
                    kq = data.tasks[tidx].endtime;
                    makespanResourceIndex = i;
                }
            }
            makespanResourceIndex++;
            return (int)kq;
        }

        /// <summary>
        /// Each epoch builds one global nest per slot around a random base and tries each against a
        /// random slot. It then rebuilds the worst fraction using the distance scale.
        /// </summary>
        public void Dynamic_CSM_CaiTien()
        {
            lstdothi = new List<int>();
            int max_epoch = sothehe;

            double alpha = 0.1; // size of steps 

            int j, tmp;
            int k, i = 0;

            //REPLACEMENT
            mp_current = Dynamic_get_best_nest(population);

            lstdothi.Add(mp_current);
            List<int>[] newnest;
            Random rnd = new Random();
            fmain.writeOutput("\n\t1st makespan: " + makespan + "\t", false, false);
            Dynamic_getMakespanIndividual(makespanSolution);
            sScheduleResourceTasks = ScheduleResourceTasks();
            sMakespanChange = "";
            for (k = 0; k < max_epoch; k++)
            {
                //random select a nest other than bestnest.
                j = RandomBetween(0, (population.Length - 1));
                newnest = get_cuckoos_by_global_Caitien(population.Length, alpha, population[j]);

                j = -1;
                for (int ii=0;ii< population.Length;ii++)
                {
                    int inest;
                    do
                    {
                        // Slots range over 0..Length-2 and must differ from the previous pick, so
                        // at least 3 nests are needed or this loop never ends.
                        inest = rnd.Next(1, population.Length) - 1;
                    } while (inest == j);
                    j = inest;
                    tmp = Dynamic_getMakespanIndividual(newnest[ii]);
                    // Compared against makespans from the last Dynamic_get_best_nest call, not
                    // against fitness.
                    if (tmp < makespans[inest])
                    {
                        population[inest] = newnest[ii];
                        fitness[inest] = tmp;
                    }
                }
               
                //PROCESS 2
                newnest = empty_nests_ThangDoKhoangCach_Caitien(alpha);

                mp_current = Dynamic_get_best_nest(newnest);
                lstdothi.Add(mp_current);
                if (bNewMakespan)
                {
                    Dynamic_getMakespanIndividual(makespanSolution);
                    sScheduleResourceTasks = ScheduleResourceTasks();
                    msg = "\t " + makespan + " - " + k.ToString("N0");
                    sMakespanChange += makespan + "@" + k.ToString("N0") + "\t";
                    fmain.writeOutput(msg, false, false);
                    i = 0;
                }
                i++;
            }

        }

        /// <summary>
        /// Same as get_best_nest, with skill-adjusted durations.
        /// </summary>
        private int Dynamic_get_best_nest(List<int>[] newnest)
        {
            int sorted_ndx;
            int mp_current = 10000000;
            bNewMakespan = false;
            for (sorted_ndx = 0; sorted_ndx < population.Length; sorted_ndx++)
            {
                int mp = Dynamic_getMakespanIndividual(newnest[sorted_ndx]);
                makespans[sorted_ndx] = mp;
                if (mp <= fitness[sorted_ndx])
                {
                    fitness[sorted_ndx] = mp;
                    population[sorted_ndx] = newnest[sorted_ndx];
                }
                if (mp < makespan)
                {
                    makespan = mp;
                    makespanSolution = newnest[sorted_ndx];
                    bNewMakespan = true;
                }

                if (mp < mp_current)
                    mp_current = mp;

            }
            return mp_current;
        }

        /// <summary>
        /// Re-scores every individual each epoch and keeps a strictly better one as the best
        /// solution.
        /// </summary>
        public void Dynamic_GA()
        {
            int max_epoch = sothehe;

            int i = 0, j, k;
            int sorted_ndx;

            sMakespanChange = "";

            for (sorted_ndx = 0; sorted_ndx < population.Length; sorted_ndx++)
            {
                // Overwrites fitness with fresh scores.
                fitness[sorted_ndx] = Dynamic_getMakespanIndividual(population[sorted_ndx]);
                if (fitness[sorted_ndx] < makespan)
                {
                    makespan = fitness[sorted_ndx];
                    makespanSolution = population[sorted_ndx];
                }
            }
            fmain.writeOutput("\n\t1st makespan: " + makespan + "\t", false, false);
            Dynamic_getMakespanIndividual(makespanSolution);
            sScheduleResourceTasks = ScheduleResourceTasks();

            for (k = 0; k < max_epoch; k++)
            {
                //random select a nest other than bestnest.
                j = RandomBetween(0, (population.Length - 1));

                bNewMakespan = false;
                for (sorted_ndx = 0; sorted_ndx < population.Length; sorted_ndx++)
                {
                    fitness[sorted_ndx] = Dynamic_getMakespanIndividual(population[sorted_ndx]);
                    if (fitness[sorted_ndx] < makespan)
                    {
                        makespan = fitness[sorted_ndx];
                        makespanSolution = population[sorted_ndx];
                        bNewMakespan = true;
                    }
                }

                if (bNewMakespan)
                {
                    sScheduleResourceTasks = ScheduleResourceTasks();
                    msg = "\t " + makespan + " - " + k.ToString("N0");
                    sMakespanChange += makespan + "@" + k.ToString("N0") + "\t";
                    fmain.writeOutput(msg, false, false);
                    i = 0;
                }
                i++;
            }
        }
    }

}
