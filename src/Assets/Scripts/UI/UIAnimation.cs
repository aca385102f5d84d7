public enum UIAEvent {
    UIAIn,
    UIAOut
}
