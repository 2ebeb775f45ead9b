/// <summary>
/// One step of a world-map path: the place it reaches and the day time spent from the start up
/// to and including this step.
/// </summary>
public class Node
{
	public int placeId;

	public int costToHere;

	public Node(int placeId, int costToHere)
	{
		this.placeId = placeId;
		this.costToHere = costToHere;
	}
}
