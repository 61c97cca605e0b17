/*
 * Emits a light beam driven by a queue of string messages. Each message is first passed to every
 * hit object carrying a 光学元器件 and then handled. "update" syncs a child light with 是否启动 and, when
 * running, schedules Wait; Wait queues "clear", "update" and "shoot" again, so the beam rebuilds
 * every 更新频率 seconds. "shoot" queues a ray whose hits create Beam objects and notify the optical
 * component struck.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;

public class 激光发射器 : MonoBehaviour
{
    public float direction;
    public float 更新频率;
    public bool 是否启动;
    public float 发射时长;
    public LayerMask layerMask;
    public List<GameObject> hitInfos;
    public List<string> messages;
    public List<Beam> beams;
    public readonly List<(Ray2D, Color)> rays = new();

    private void Update()
    {
        while (messages.Count > 0)
        {
            foreach (var component in hitInfos.Where(
                         hit => !hit.IsUnityNull() &&
                                hit.transform.TryGetComponent<光学元器件>(out _)))
            {
                component.GetComponent<光学元器件>().Message(messages[0]);
            }

            // Forwarding comes first, so on "clear" the hit objects receive it before Clear
            // empties the list.
            switch (messages[0])
            {
                case "update":
                {
                    if (!transform.Find("光照").IsUnityNull() && transform.Find("光照").TryGetComponent(out Light instance))
                    {
                        instance.enabled = 是否启动;
                    }

                    if (是否启动)
                    {
                        Invoke(nameof(Wait), 更新频率);
                    }

                    break;
                }
                case "clear":
                {
                    Clear();
                    break;
                }
                case "shoot":
                {
                    // The angle is in degrees; direction 90 gives the unit vector (0, 1).
                    rays.Add((new Ray2D(transform.position,
                        new Vector2(Mathf.Cos(direction * Mathf.Deg2Rad),
                            Mathf.Sin(direction * Mathf.Deg2Rad))), Color.white));
                    break;
                }
            }

            messages.RemoveAt(0);
        }

        // Count is rechecked on each pass, so rays added while drawing are also drawn.
        while (rays?.Count > 0)
        {
            CreateLight(rays[0].Item1, rays[0].Item2);
            rays.RemoveAt(0);
        }
    }

    private void CreateLight(Ray2D ray, Color color)
    {
        // Snaps the origin to a 0.1 grid: (1.234, 2.56) becomes (12, 26) after scaling and
        // rounding, then (1.2, 2.6).
        Vector2 start = (Vector2)Vector2Int.RoundToInt(ray.origin * 10) / 10;
        // The ray starts 0.1 units along its direction, past the snapped origin.
        RaycastHit2D hitInfo = Physics2D.Raycast(start + ray.direction * 0.1f, ray.direction, float.PositiveInfinity,
            layerMask);
        Beam beam = new Beam(start, hitInfo.point, color);
        beam.AddBeamToList(beams);
        if (hitInfo && hitInfo.transform.TryGetComponent(out 光学元器件 component))
        {
            component.lightResource = this;
            component.OnRayHit(hitInfo, start, color);
        }

        // A miss has no transform, so only hits are kept.
        if (hitInfo) hitInfos.Add(hitInfo.transform.gameObject);
    }

    public void Wait()
    {
        messages.Add("clear");
        messages.Add("update");
        messages.Add("shoot");
    }

    private void Clear()
    {
        hitInfos.Clear();
        beams?.ForEach(beam =>
        {
            beam?.Delete();
        });
        beams.Clear();
        rays.Clear();
    }
}
