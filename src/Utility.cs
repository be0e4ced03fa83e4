using UnityEngine;

// 여러 스크립트에서 공통으로 쓰는 기능
public static class Utility
{
    // percent% 확률로 true
    public static bool AppliedProbability(int percent)
    {
        return Random.Range(0, 100) < percent;
    }

    // min 이상 max 미만의 정수
    public static int GetRandomNumeric(int min, int max)
    {
        return Random.Range(min, max);
    }

    // 애니메이터가 이미 그 상태가 아니면 true (이때만 트리거를 설정)
    public static bool CheckCurrentAnimation(Animator animator, string stateName)
    {
        return !animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    // 컨트롤러의 클립 중 이름이 같은 클립의 길이, 없으면 0
    public static void GetLengthInAnimator(string clipName, Animator animator, out float length)
    {
        length = 0f;
        foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == clipName)
            {
                length = clip.length;
                return;
            }
        }
    }

    // 스프라이트가 차지하는 부분만 잘라낸 텍스쳐
    public static Texture2D TextureFromSprite(Sprite sprite)
    {
        Rect rect = sprite.rect;
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height);
        texture.SetPixels(sprite.texture.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height));
        texture.Apply();
        return texture;
    }
}
