// The package ApplicationQuitPanel, BuilderManager, CameraController, InputController and
// RightChecker import (`using Flow;`); they take nothing from it.
namespace Flow { }
