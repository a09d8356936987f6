/*
 * Spawns a green or red marker prefab from Resources and pins it above an NPC or a car. Each
 * marker starts at the origin, and its ArrowAnimation follows the given transform from the next
 * frame.
 */
using UnityEngine;

public static class JoinArrow
{  
  private const string greenArrow = "Arrow_npc_green";
  private const string redArrow = "Arrow_npc_red";

  public enum ColorArrow
  {
    RED,
    GREEN
  }

  public static GameObject TargetArrowNPC(GameObject goNPC, ColorArrow colorArrow)
  {
    GameObject prefArrow = null;

    switch (colorArrow)
    {
      case ColorArrow.GREEN:
        prefArrow = Resources.Load<GameObject>(greenArrow);
        break;
      case ColorArrow.RED:
        prefArrow = Resources.Load<GameObject>(redArrow);
        break;
    }

    var ArrowGO = Object.Instantiate(prefArrow, Vector3.zero, Quaternion.identity);
    // The marker follows the hips bone rather than the root so it tracks the body; the NPC needs
    // an Animator with a humanoid rig.
    Transform bodyTransform = goNPC.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);
    ArrowGO.GetComponent<ArrowAnimation>().UpdateNewArrowPosition(bodyTransform, 1.8f);
    return ArrowGO;
  }

  public static GameObject TargetArrowCar(GameObject goCAR, ColorArrow colorArrow, bool bigCar)
  {
    GameObject prefArrow = null;

    switch (colorArrow)
    {
      case ColorArrow.GREEN:
        prefArrow = Resources.Load<GameObject>(greenArrow);
        break;
      case ColorArrow.RED:
        prefArrow = Resources.Load<GameObject>(redArrow);
        break;
    }
 
    var ArrowGO = Object.Instantiate(prefArrow, Vector3.zero, Quaternion.identity);
    // Big cars get the marker 3 units up, others 2.
    ArrowGO.GetComponent<ArrowAnimation>().UpdateNewArrowPosition(goCAR.transform, bigCar?3f:2f);

    return ArrowGO;
  }
}
