public class UIWidget {}
