// race countdown: RaceCountdownBegin, three countdown steps (3, 2, 1), then WaitingForStart ("GO!")
public enum GameState { RaceCountdownBegin, RaceCountdown3, RaceCountdown2, RaceCountdown1, WaitingForStart, GameOn, GameOver }
