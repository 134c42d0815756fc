// T1-T5: the library jobs, called as the game calls them.
using UnityEngine;
using Xunit;

public class ActionNodeTests : EngineTest
{
	[Fact]
	public void LinkWithCountsConditionsAndReplacesOnlyWhenAsked()
	{
		var graph = new ActionGraph();
		var a = new ActionNode(); a.Init(1, ActionNode.Type.Start);
		var b = new ActionNode(); b.Init(2, ActionNode.Type.PlayAnimation);
		var c = new ActionNode(); c.Init(3, ActionNode.Type.CameraAnimaion);
		graph.nodes.AddRange(new[] { a, b, c });

		a.LinkWith(graph, b, 0, false);
		a.LinkWith(graph, c, 0, false);
		Assert.Same(b, a.GetLinkedNode(graph, 0));
		Assert.Equal(1, b.conditions);
		Assert.Equal(0, c.conditions);

		a.LinkWith(graph, c, 0, true);
		Assert.Same(c, a.GetLinkedNode(graph, 0));
		Assert.Equal(0, b.conditions);
		Assert.Equal(1, c.conditions);
		Assert.Null(a.GetLinkedNode(graph, 1));
	}
}
