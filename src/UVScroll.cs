/*
 * Scrolls a material's texture offset and accumulates the distance travelled, always when no
 * GameManager exists and otherwise only while GameManager reports scrolling.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour
{
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";
    public int materialIndex;
    Vector2 uvOffset = Vector2.zero;
    Vector2 speed;
    float distance;
    float moveUnitDistance;

	// Update is called once per frame
	void LateUpdate () {

        if (GameManager.Instance == null)
        {
            speed = uvAnimationRate * Time.deltaTime;
            uvOffset += speed;
            // Only x wraps, back to 0 rather than by subtracting 1; y keeps growing.
            if (uvOffset.x > 1.0f)
            {
                uvOffset.x = 0.0f;
            }
            if (GetComponent<Renderer>().enabled)
            {
                GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
            }

            // Distance grows by the renderer's world width times the x rate per second: width 20
            // and rate 0.5 add 10 per second, so GetDistance returns 30 after three seconds of
            // scrolling.
            distance += moveUnitDistance * Time.deltaTime;
        }
        else if (GameManager.Instance != null && GameManager.Instance.IsScroll() == true)
        {
            speed = uvAnimationRate * Time.deltaTime;
            uvOffset += speed;
            if (uvOffset.x > 1.0f)
            {
                uvOffset.x = 0.0f;
            }
            if (GetComponent<Renderer>().enabled)
            {
                GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
            }

            distance += moveUnitDistance * Time.deltaTime;
        }
	}

    void Start()
    {
        moveUnitDistance = Mathf.Abs(GetSpeed());
    }

    void Update()
    {
    }

    public float GetSpeed()
    {
        return GetComponent<Renderer>().bounds.size.x * uvAnimationRate.x;
    }

    public float GetSpeedRate()
    {
        return uvAnimationRate.x;
    }

    public int GetDistance()
    {
        return (int)distance;
    }

    public float GetUnitDistance()
    {
        return Mathf.Abs(GetSpeed());    // 절대값으로
    }

    /// <summary>
    /// moveUnitDistance is refreshed here; otherwise distance would keep growing at the old rate.
    /// </summary>
    public void SetSpeed(float x)
    {
        uvAnimationRate.x = x;
        moveUnitDistance = GetUnitDistance();
    }
}
