/*
 * Tints the Button's image with highlightColor while the pointer is over it, and restores the
 * colour read in Start when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonColor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Color highlightColor = Color.red; // 设置高亮颜色
    public Color pressedColor = Color.blue; // 设置按下颜色

    private Color normalColor; // 正常颜色
    private Button button; // 按钮组件

    void Start()
    {
        button = GetComponent<Button>(); // 获取按钮组件
        // Read only once, so a colour change made elsewhere is undone by the next pointer exit.
        normalColor = button.image.color; // 记录按钮的正常颜色
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        button.image.color = highlightColor; // 鼠标悬浮时改变颜色
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        button.image.color = normalColor; // 鼠标离开时恢复正常颜色
    }
}
