public class PauseMenu : BackMenu {
    // Events

    // Called from the menu-unpause-button
    public void ClkUnpause() {
        // Default args, assumed by GameMenu's unpause check to mean a return to gameplay.
        EventManager.FireUnpause(new UnpauseEventArgs());
    }
}
