public class ChallengeManager : SingletonForScripts<ChallengeManager> {
	// The running challenge is over, so the challenge areas open their picker again.
	public void showChallenges() {
		Variables.isChallengeOn = false;
	}
}
