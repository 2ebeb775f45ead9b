using System.Collections.Generic;

/// <summary>
/// Route finding on the current region map. Places form a row-major side×side grid and a step
/// goes to an orthogonal neighbour; stepping onto a place costs DateFile.GetMapMoveNeed day time.
/// </summary>
public static class Pathfinding
{
	private static int mapPartId = -1;

	private static int mapSize;

	/// <summary>
	/// Binds the route finder to a region after the map has been built for it.
	/// </summary>
	public static void InitMapPart(int partId)
	{
		Pathfinding.mapPartId = partId;
		Pathfinding.mapSize = int.Parse(DateFile.instance.partWorldMapDate[partId][98]);
	}

	/// <summary>
	/// Returns the cheapest route from fromPlaceId to toPlaceId, without the start place, so [0] is
	/// the next step and the last node is the target. Each node's costToHere is the day time spent
	/// from the start up to that place. With useMoveNeed false every step costs 1. The route is
	/// empty when the target is the start or cannot be reached.
	/// </summary>
	public static List<Node> FindPath(int fromPlaceId, int toPlaceId, bool useMoveNeed)
	{
		List<Node> path = new List<Node>();
		int size = Pathfinding.mapSize;
		int count = size * size;
		if (fromPlaceId == toPlaceId || fromPlaceId < 0 || toPlaceId < 0 || fromPlaceId >= count || toPlaceId >= count)
		{
			return path;
		}
		int[] cost = new int[count];
		int[] from = new int[count];
		bool[] done = new bool[count];
		for (int i = 0; i < count; i++)
		{
			cost[i] = int.MaxValue;
			from[i] = -1;
		}
		cost[fromPlaceId] = 0;
		// Dijkstra over the grid; the grid is small, so the open place is found by a plain scan.
		while (true)
		{
			int placeId = -1;
			for (int i = 0; i < count; i++)
			{
				if (!done[i] && cost[i] != int.MaxValue && (placeId == -1 || cost[i] < cost[placeId]))
				{
					placeId = i;
				}
			}
			if (placeId == -1 || placeId == toPlaceId)
			{
				break;
			}
			done[placeId] = true;
			int x = placeId % size;
			int y = placeId / size;
			int[] neighbors = new int[]
			{
				(y > 0) ? (placeId - size) : -1,
				(x > 0) ? (placeId - 1) : -1,
				(y < size - 1) ? (placeId + size) : -1,
				(x < size - 1) ? (placeId + 1) : -1
			};
			foreach (int neighbor in neighbors)
			{
				if (neighbor < 0 || done[neighbor])
				{
					continue;
				}
				int stepCost = useMoveNeed ? DateFile.instance.GetMapMoveNeed(Pathfinding.mapPartId, neighbor) : 1;
				if (cost[placeId] + stepCost < cost[neighbor])
				{
					cost[neighbor] = cost[placeId] + stepCost;
					from[neighbor] = placeId;
				}
			}
		}
		if (from[toPlaceId] == -1)
		{
			return path;
		}
		for (int placeId = toPlaceId; placeId != fromPlaceId; placeId = from[placeId])
		{
			path.Insert(0, new Node(placeId, cost[placeId]));
		}
		return path;
	}
}
