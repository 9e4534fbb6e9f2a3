/*
 * Checks that the traffic controllers move walkers and cars that are far from the player into a
 * band 9.5 to 19.5 units away on both x and z. The moved ones must be back at about NavMesh
 * height, with their agent's destination at their target child, while objects near the player only
 * drift. Engine and Program state is static, which is why parallel test runs are disabled for the
 * assembly.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TrafficTests
{
    static void AssertMovedNearPlayer(Transform t)
    {
        Vector3 d = t.position - Program.player.position;
        Assert.InRange(Math.Abs(d.x), 9.5, 19.5);
        Assert.InRange(Math.Abs(d.z), 9.5, 19.5);
        // The y range allows for drift above the NavMesh height of 1.
        Assert.InRange(t.position.y, 1, 1.5);
    }

    [Fact]
    public void FarWalkersAreMovedNearThePlayerEveryDelayAndAllDrift()
    {
        Transform walkers = Program.TrafficScene().walkers.transform;
        Engine.Run(0.5f);
        // Walker 0 starts on the player, so it is expected to stay put apart from a drift of 0.25
        // on each axis after 25 frames.
        Assert.True(Vector3.Distance(walkers.GetChild(0).position, new Vector3(0.25f, 1.25f, 0.25f)) < 0.01f);
        foreach (Transform far in new[] { walkers.GetChild(1), walkers.GetChild(2) })
        {
            AssertMovedNearPlayer(far);
            Assert.Equal(105, far.localEulerAngles.y, 3);
            Assert.True(Vector3.Distance(far.GetComponent<NavMeshAgent>().destination, far.GetChild(0).position) < 0.5f);
        }

        Program.player.position = new Vector3(100, 1, 100);
        // After the player jumps, walker 0 is expected to stay far for 4 seconds and then be moved
        // within the next 1.5 seconds.
        Engine.Run(4);
        Assert.True(Vector3.Distance(walkers.GetChild(0).position, Program.player.position) > 100);
        Engine.Run(1.5f);
        foreach (Transform walker in walkers) AssertMovedNearPlayer(walker);
    }

    [Fact]
    public void FarCarsAreMovedNearThePlayerFacingTheirTarget()
    {
        Transform cars = Program.TrafficScene().cars.transform;
        Transform car = cars.GetChild(1);
        // With the target 3 units along x, the car's heading is expected to be atan2(3, 0) = 90
        // degrees.
        car.GetChild(0).position = car.position + new Vector3(3, 0, 0);
        Engine.Run(0.5f);
        AssertMovedNearPlayer(car);
        Assert.Equal(90, car.localEulerAngles.y, 3);
        Assert.True(Vector3.Distance(car.GetComponent<NavMeshAgent>().destination, car.GetChild(0).position) < 0.5f);
        Assert.True(Vector3.Distance(cars.GetChild(0).position, new Vector3(5.25f, 1.25f, 0.25f)) < 0.01f);
    }
}
