// Stand-in for NGUI's UIScrollBar: a slider whose value is the scroll position (0 = start, 1 = end).
public class UIScrollBar : UISlider
{
}
