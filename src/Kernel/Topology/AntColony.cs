/*
 * Searches for a short open path through all points by ant colony optimization. The constructor
 * fills Table with WTc edges holding point distances and keeps the same objects in Stack. Each Run
 * iteration sends nAnts ants from the start point; every ant picks its next city at random,
 * weighted by edge pheromone (Value) and closeness. Edges on finished paths then get pheromone
 * inversely to path length, the shortest path so far is kept, and every edge's pheromone is
 * decayed. City.Attractivity and WTc.Chance are scratch values that each selection overwrites.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Heteroptera.Kernel.Topology
{
    public class AntColony
    {
        private double decay;
        private double alpha;
        private double beta;
        private double q;
        private int nCities;
        /// <summary>
        /// Entry i holds the City with Index i, which ConstructPath relies on when it removes the
        /// start city by position.
        /// </summary>
        private City[] CityChain;
        private List<WTc> Stack;

        private readonly Dictionary<STC, WTc> Table;
        private Random rn;
        public WTc GetEdge (int a, int b)
        {
            return Table[new STC (a, b)];
        }
        public struct PATH
        {
            public double L;
            public int[] NODES;
            public PATH (double l, int[] nodes)
            {
                L = l;
                NODES = nodes;
            }
        }


        private class City
        {
            public readonly int Index;
            public double Attractivity;

            public City (int index)
            {
                Index = index;
            }

            public override string ToString ()
            {
                return $"City {Index}      /{Attractivity:0.00}";
            }
        }

        /// <summary>
        /// Defaults: decay 0.5 halves pheromone each iteration, alpha 1, beta 2, and seed −1 uses
        /// an unseeded Random.
        /// </summary>
        public AntColony (Point3d[] collection) : this (collection, .5, 1.0, 2.0, -1)
        {
        }
        public AntColony (Point3d[] collection, double decay, double alpha1, double beta1, int seed)
        {
            rn = (seed == -1) ? new Random () : new Random (seed);
            nCities = collection.Count ();
            Table = new Dictionary<STC, WTc> ();
            // Pairs with j ≥ i are added, including self pairs. For 3 points these are (0,0),
            // (0,1), (0,2), (1,1) and (1,2).
            for (int i = 0; i < nCities - 1; i++)
            {
                for (int j = i; j < nCities; j++)
                {
                    Table.Add (new STC (i, j), new WTc (i, j, collection[i].DistanceTo (collection[j])));
                }
            }
            Stack = Table.Values.ToList ();
            CityChain = Enumerable.Range (0, nCities).Select (i => new City (i)).ToArray ();
            this.decay = decay;
            this.alpha = alpha1;
            this.beta = beta1;
            // q, the longest edge, scales both edge lengths in SelectNextCity and the pheromone
            // deposit q / distance.
            q = Stack.Max (i => i.Len);
        }

        /// <summary>
        /// Returns the node order of the shortest path over all iterations; a tie keeps the earlier
        /// path. If no ant ever finishes, it returns an all-zero array of length nCities.
        /// </summary>
        public int[] Run (int startpoint, int nIterations, int nAnts)

        {
            double shortestDistance = double.PositiveInfinity;
            int[] bestPath = new int[nCities];

            for (int i = 0; i < nIterations; i++)
            {
                var allPaths = GenerateUpdatedPaths (startpoint, nAnts);

                var best = GetBestPath (allPaths);
                double distance = best.L;
                int[] path = best.NODES;

                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    bestPath = path;
                }
                DecayPheromone ();   // 每一次迭代都蒸发一次信息素；
            }
            return bestPath;
        }


        /// <summary>
        /// Ants that fail to finish a path are dropped, and only complete paths deposit pheromone.
        /// </summary>
        private List<int[]> GenerateUpdatedPaths (int startpoint, int nAnts)
        {
            var allPaths = new List<int[]> ();
            for (int i = 0; i < nAnts; i++)
            {
                var path = ConstructPath (startpoint);
                if (path != null)
                    allPaths.Add (path);
            }
            UpdatePheromone (allPaths);
            return (allPaths);

            // ants群体蚂蚁数目；nCities一只蚂蚁建立一条解路径需要选择nCities次。蚂蚁每次选择移动，思考的是计算下一个城市的概率，之后计算信息素摄入量。

        }
        /// <summary>
        /// Builds an open path of nCities nodes that starts at startpoint and does not return to
        /// it. It returns null if any selection fails.
        /// </summary>
        private int[] ConstructPath (int startpoint)
        {
            int[] path = new int[nCities];
            path[0] = startpoint;
            var unvisitedCities = CityChain.ToList ();

            unvisitedCities.RemoveAt (startpoint);
            for (int i = 1; i < nCities; i++)
            {
                var newSelectedCity = SelectNextCity (path[i - 1], unvisitedCities);
                if (newSelectedCity == null)
                    return null;
                path[i] = newSelectedCity.Index;
                unvisitedCities.Remove (newSelectedCity); ; //每次添加一个新城市，同时删掉集合中这个城市。
            }
            return path;
        }
        private void UpdatePheromone (List<int[]> allPaths)
        { // 更新（蚂蚁走过边的）信息素矩阵：
            foreach (int[] path in allPaths)
            {
                double distance = CalculatePathDistance (path);
                for (int i = 0; i < path.Length - 1; i++)
                {
                    // DeltaValue holds this path's deposit and is cleared once it is added to Value.
                    GetEdge (path[i], path[i + 1]).DeltaValue += (q / distance);
                }
                Stack.ForEach (i =>
                {
                    i.Value += i.DeltaValue;
                    i.DeltaValue = 0;
                });

            }
        }
        /// <summary>
        /// Each unvisited city is weighted by Value^alpha · (q / Len)^beta. For Len = q/2 and beta
        /// = 2, the attractivity is 4, so closer cities with more pheromone are favoured.
        /// </summary>
        private City SelectNextCity (int currentCity, List<City> unvisitedCities)
        {
            var chance = new List<WTc> ();
            if (unvisitedCities.Count == 0)
                return null;

            foreach (City city in unvisitedCities)
            {
                var ww = GetEdge (currentCity, city.Index);
                chance.Add (ww);
                city.Attractivity = 1.0 / Math.Pow (ww.Len / q, beta);
                ww.Chance = Math.Pow (ww.Value, alpha) * city.Attractivity;


            }
            double sumProbabilities = chance.Sum (i => i.Chance);
            // After normalizing, the chances sum to 1. For chances 0.2, 0.5 and 0.3 with pick =
            // 0.6, the running sum goes 0.2, then 0.7, so the second city is returned.
            chance.ForEach (i => i.Chance = i.Chance / sumProbabilities);
            double r = 0;
            double pick = rn.NextDouble ();

            for (int i = 0; i < chance.Count; i++)
            {
                r += chance[i].Chance;
                // One random number is drawn per selection and compared with the running sum.
                if (pick <= r)
                    return unvisitedCities[i];
            }  // 转换概率
            // Reached only when the running sum never reaches pick.
            return null;
        }

        /// <summary>
        /// Scales every edge's pheromone by decay, for example 0.8 becomes 0.4 with the default
        /// 0.5.
        /// </summary>
        private void DecayPheromone () =>
           Stack.ForEach (i => i.Value *= decay);


        /// <summary>
        /// Sums the consecutive edges only, so [0, 2, 1] costs edge(0,2) + edge(2,1) and has no
        /// return leg.
        /// </summary>
        private double CalculatePathDistance (int[] path)
        {
            double distance = 0;
            for (int i = 0; i < path.Length - 1; i++)
            {
                distance += GetEdge (path[i], path[i + 1]).Len;
            }
            return distance;
        }
        private PATH GetBestPath (List<int[]> allPaths)
        {
            double shortestDistance = double.PositiveInfinity;
            int[] bestPath = new int[nCities];

            foreach (int[] path in allPaths)
            {
                double distance = CalculatePathDistance (path);
                // Using >= keeps the first of equally short paths; the clone gives PATH its own
                // copy of the array.
                if (distance >= shortestDistance) continue;
                shortestDistance = distance;
                bestPath = (int[])path.Clone ();
            }
            return new PATH (shortestDistance, bestPath);
        }
    }
}
