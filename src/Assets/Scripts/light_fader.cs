/*
 * Tints the attached light along a three-colour curve as the sun value drains.
 */
using UnityEngine;

public class light_fader : MonoBehaviour
{
    public Light att_light;
    public GameManager sce_gm;
    public Color start_light;
    public Color middle_light;
    public Color end_light;
    void Start()
    {
        att_light = this.GetComponent<Light>();
        sce_gm = FindObjectOfType<GameManager>();
    }

    
    void Update()
    {
        // 0 at full sun and 1 at empty; at 0.5 the nested lerps weight middle_light by half.
        float val = 1.0f - (sce_gm.cur_sun_value / sce_gm.max_sun_value);
        att_light.color = Color.Lerp(Color.Lerp(start_light, middle_light, val), Color.Lerp(middle_light, end_light, val), val);
    }
}
